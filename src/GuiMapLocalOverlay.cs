/*
 * Draws a local minimap for the current region inside a GUI container and keeps the player arrow
 * and tracked-quest marker current each frame. As the container's listener, it rebuilds labels
 * before the container is shown and places the quest marker afterwards; setCurrentRegion makes the
 * container hide and show again so these callbacks run for the new region. The map scrolls so the
 * player sits at a fixed screen spot, and location labels, doorways and zone connections marked
 * for the local map get clickable labels. Clicking a label travels to the location definition
 * matching its stored id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiMapLocalOverlay : SimpleEventHandler, ContainerListener
{
    public static GuiMapLocalOverlay instance;
	
	public SimpleGUIElement elemTitle;
	public SimpleGUIContainer mapContainer;
	public SimpleGUIMesh mapElem;
	public SimpleGUIMesh playerElem;
	public SimpleGUIMesh questMarkerElem;
	
	public Vector2 playerMapPos;
	
	public string groupId;
	
	protected List<SimplePushButton> listButtons = new List<SimplePushButton>();
	protected MapLocalRegion currentRegion;
	
	
	/// <summary>
	/// Screen-relative spot where the player marker is held by moving the whole map container.
	/// </summary>
	protected Vector2 playerScreenGuiPos = new Vector2(0.84f, 0.16f);
	
	/// <summary>
	/// Box the quest marker is clamped into, so an off-view target is shown at the map's edge.
	/// </summary>
	protected Vector2 playerMapGuiMin  = new Vector2(0.7f, 0.02f); // quest marker components
	protected Vector2 playerMapGuiMax  = new Vector2(0.98f, 0.30f);
	protected Vector2 tmpPos;

    private void Start()
	{
        instance = this;
		mapContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));

		if(mapContainer != null) 
		{
            mapContainer.setContainerListener(this);
		}
		
	}
	
	public void setCurrentRegion(MapLocalRegion region)
	{

		// Setting the same region again does nothing; a hidden container is left alone, since
		// preShowContents rebuilds it when it is next shown.
		if(currentRegion != region)
		{
			currentRegion = region;
			
			if(mapContainer.isEnabled)
				StartCoroutine(doRefresh());
		}
	}
	
    protected IEnumerator doRefresh()
	{
		// GUI update (LateUpdate) is screwed up if we toggle the GUI here the same frame. delay by one
        yield return null;
        yield return null;
		// Remembered before hiding so the container is shown again only if it was visible.
		bool shouldShow = mapContainer.isEnabled;
		if(mapContainer.isEnabled) {
			mapContainer.hide(false);
		}
		
		// Showing again is held off until the game is back in the PLAY global state.
		while(!MyGameMgr.globalState.Equals (MyGameMgr.GlobalState.PLAY)) 
		{
			yield return null;	
		}
		
		yield return null;
		if(shouldShow)
			mapContainer.show(false);
    }

    public void preShowContents(SimpleGUIContainer container)
	{
        updateContents();
    }

    public void postShowContents(SimpleGUIContainer container)
	{
		updateQuestMarker();
    }

    public void mouseHover(SimpleGUIContainer container)
	{
    }

    public void preHideContents(SimpleGUIContainer container)
	{
    }

    public void selectionChanged(SimpleGUIContainer container)
	{
    }

    private void LateUpdate()
	{
		// Without a region there is nothing to map; the title says so and the player marker is
		// hidden.
		if(currentRegion == null)
		{
			elemTitle.setLabelText("Map Unavailable");
			if(playerElem.isEnabled) playerElem.hide(true);			
			return;
		}
	
		if(!mapContainer.isEnabled) {
			if(playerElem.isEnabled) playerElem.hide(true);
			if(elemTitle.isEnabled) elemTitle.hide(true);
			if(questMarkerElem.isEnabled) questMarkerElem.hide(true);
			return;
		}
		
		updatePlayerMarker();
		updateQuestMarker();
		
    }

    private void onLevelLoaded()
	{
    }

    /// <summary>
    /// Builds the full set of labels: clears pooled labels, sets the title from the scene info,
    /// places the player, adds location labels for groupId, then doorway and zone-connection
    /// labels.
    /// </summary>
    protected void updateContents()
	{

        reset();

        SceneInfo sceneInfo = GameConfig.getSceneInfo(GameActorPlayer.instance.currentScene);
        
        if(sceneInfo != null)
		{
            elemTitle.show(true);
            elemTitle.setLabelText(sceneInfo.sceneDesc);
        }
		else
		{
            elemTitle.setLabelText(string.Empty);
        }

        if(currentRegion == null)
		{
    	    return;
		}

        updatePlayerMarker();

        List<LocationDef> locDefList = LocationDefMgr.getLocationDefsByGroupId(groupId);

        foreach(LocationDef locDef in locDefList)
		{
            createMapLabel(locDef.getText(), locDef.mapPos, locDef.id);
        }
		
		updateQuestMarker();
        
       //show doors and zone connections
 		WorldDoorway[] doorways = FindObjectsOfType(typeof(WorldDoorway)) as WorldDoorway[];
        for (int i = 0; i < doorways.Length; i++) {
            if (doorways[i].showOnLocalMap) {
                // calcMapPos returning false is treated as outside this region's map, so no label
                // is made.
                if (currentRegion.calcMapPos(false, doorways[i].transform.position, out tmpPos))
					createMapLabel(doorways[i].gameObject.name, tmpPos, doorways[i].gameObject.name);
			}
		}
 		ZoneConnection[] zoneConnections = FindObjectsOfType(typeof(ZoneConnection)) as ZoneConnection[];
		for (int i = 0; i < zoneConnections.Length; i++)
		{
			if (zoneConnections[i].showOnLocalMap) {
				if (currentRegion.calcMapPos(false, zoneConnections[i].transform.position, out tmpPos))
					createMapLabel(zoneConnections[i].gameObject.name, tmpPos, zoneConnections[i].gameObject.name);
			}
        }
    }

	/// <summary>
	/// Returns the region's stored playerWorldPos only when the player is off the map and that
	/// stored position maps; otherwise it returns the player's own position.
	/// </summary>
	public Vector3 getPlayerMapWorldPos()
	{
		if(currentRegion == null) 
			return GameActorPlayer.instance.myTransform.position;
		
		Vector2 mapPos;
		if(!currentRegion.calcMapPos(true,  GameActorPlayer.instance.myTransform.position, out mapPos))
		{
			if(currentRegion.calcMapPos(true,  currentRegion.playerWorldPos, out mapPos))
			{
				return currentRegion.playerWorldPos;
			}
		
		}
		return GameActorPlayer.instance.myTransform.position;
	}

    protected void updatePlayerMarker()
	{
		bool validMap = false;
		
		// If the player is off this region's map, the region's stored player position is used so
		// the arrow still has a place.
		if(!currentRegion.calcMapPos(true,  GameActorPlayer.instance.myTransform.position, out playerMapPos))
		{
			if(currentRegion.calcMapPos(true,  currentRegion.playerWorldPos, out playerMapPos))
			{
				validMap = true;
				
			}
		}
		else 
		{
			validMap = true;
		}

		if(validMap)
		{
			Vector2 guiMapPoint = calcGuiMapPos(playerMapPos);

            //set the x/y so the player actor will be in the center of the map container
            mapContainer.setPositionGuiRelative(playerScreenGuiPos-guiMapPoint);

            guiMapPoint = calcGuiMapPos(playerMapPos);


			playerElem.setPositionGuiRelative(guiMapPoint);
			// Negated yaw turns the marker to match the player's heading on screen.
			playerElem.transform.rotation = Quaternion.Euler(0f, 0f, -GameActorPlayer.instance.myTransform.rotation.eulerAngles.y);		
		}

        
	}

    protected void updateQuestMarker()
	{
        GameObject trackedQuestMarker = GameActorPlayer.instance.questMgr.getTrackedQuestMarker();
        if(trackedQuestMarker != null && currentRegion != null)//if we hit play in a zone we didn't have open originally, this will be null, so need to exit
		{
			
			if(currentRegion.calcMapPos(true, trackedQuestMarker.transform.position, out tmpPos))
			{
				tmpPos = calcGuiMapPos(tmpPos);

				// Adding the parent's offset puts the quest point in the marker's coordinates;
				// e.g. (0.4, 0.1) plus (0.54, -0.04) gives (0.94, 0.06).
				tmpPos += playerElem.getParent().relPos;  // the quest marker is nested at the same level as tthe player marker as opposed to the map
				
				//clamp
				tmpPos.x = Mathf.Clamp(tmpPos.x, playerMapGuiMin.x, playerMapGuiMax.x);
				tmpPos.y = Mathf.Clamp(tmpPos.y, playerMapGuiMin.y, playerMapGuiMax.y);
								
				questMarkerElem.setPositionGuiRelative(tmpPos);

				if(!questMarkerElem.isEnabled) questMarkerElem.show(true);

			}
			else
			{
				// A marker that this region cannot map is hidden instead of clamped.
				if(questMarkerElem.isEnabled)questMarkerElem.hide(true);
			}
        }
        else
		{
			if(questMarkerElem.isEnabled)
				questMarkerElem.hide(true);

        }
	}

    public Vector2 calcGuiMapPos(Vector2 relMapPos)
	{
        // Turns 0..1 map coordinates into screen-relative units scaled by the map mesh size. y is
        // flipped because map y grows upward. Example: (0.5, 0.25) on a mesh half the screen
        // wide and tall gives (0.25, 0.375).
        return new Vector2(relMapPos.x * (this.mapElem.r.getWidth() / Screen.width), (1.0f - relMapPos.y) * (this.mapElem.r.getHeight() / Screen.height));
    }

    /// <summary>
    /// Takes a pooled button for each label; width fits the text plus 0.5 and height is 0.5.
    /// elemData2 carries the id that onEvent looks up.
    /// </summary>
    protected void createMapLabel(string txt, Vector2 mapPos, string data)
	{ 
        SimplePushButton labelButton = (SimplePushButton)mapContainer.getGuiPoolElement();
        
        labelButton.setLabelText(txt);
        
        labelButton.relPos = calcGuiMapPos(mapPos);

        Vector2 sz = new Vector2(labelButton.textLabel.getWorldSize().x + 0.5f, 0.5f);
        labelButton.setSize(sz);
		labelButton.show(true);
        labelButton.elemData2 = data;
        labelButton.textLabel.setTextColor(Color.black);
        
    }


    protected void reset()
	{
		mapContainer.resetGuiPool();
    }

	public override void onEvent(SimpleGUIElement elem)
	{
        LocationDef locDef = LocationDefMgr.getLocationDef(elem.elemData2);

        // A label with no matching location definition, such as a doorway name, does nothing when
        // clicked.
        if (locDef != null)
		{
			MyGameMgr.getInstance().travelToLocation(locDef);
		}
	}
}
