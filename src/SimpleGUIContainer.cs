using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/SimpleGUIContainer")]
public class SimpleGUIContainer : SimpleGUIElement
{
    public enum LayoutMode
    {
        VERTICAL,
        HORIZONTAL,
        GRID,
        FIXED,
    }

    // ******************************************************************************************************
    // VARIABLES
    // ******************************************************************************************************
    // public
    public Vector2 relSize;
    protected Vector2 size;

    // controller
    public InputHandler.ControllerInput controlAxis;            // what axis is assigned to this container (if any)
    public InputHandler.ControllerInput controlAxis2;           // what ALT axis is assigned to this container (if any)
    public bool invertControlAxis2;
    public bool controlAutoBtnPress;                            // when the up / down axis is triggered, do we automatically call btn_press for the currently selected element. Ex. moving through shop item list
    public InputHandler.ControllerInput controlBtnPress;        // what button is assigned to this container (if any)
    public SimpleGUIContainer containerPrev;                    // when going up past index 0 go into the previous container
    public SimpleGUIContainer containerNext;                    // when going past last element go into next container

    // background
    public bool showBackground;
    public Material matBackground;
    public bool clipContents;

    public LayoutMode layoutMode;
    public bool layoutAlignCenter;
    public Vector2 vRelBorder;
    public Vector2 vRelPadding;
    public bool autoResize;

    // scrollable
    public bool scrollable;
    public bool enableSelection;
    public bool resetSelectionOnScroll = true;
    public bool deselectOnSameSelection;

    public ContainerListener containerListener;
    public ContainerMouseListener containerMouseListener;
    public bool setActiveChildAutoSelect;
    public AudioClip clipSelect;
    public Material matHilight;

    // propmode
    public GameObject prefabPoolGuiElement;

    // positioning in a layout
    protected SimpleGUIElement selection;
    protected float timeLastSelectSound;
    protected Vector4 myClipRect;
    protected SimpleQuad quadBg;
    protected SimpleQuad quadHilight;
    protected Vector2 posActivated;
    protected Vector2 posReleased;

    public float layoutSizeX;
    public float layoutSizeY;
    public float layoutStartX;
    public float layoutStartY;
    public float layoutEndY;
    public float layoutSpacer;

    public int gridSize = 2;
    protected SimpleGUIMesh m_meshPulse;
    protected SimpleGUIMesh meshPulse
    {
        get { return m_meshPulse; }
        set
        {
            if (m_meshPulse != null)
            {
                m_meshPulse.setColor(Color.white);
            }

            m_meshPulse = value;

            if (m_meshPulse == null)
            {
                StopCoroutine("doPulse");
            }
            else
            {
                m_meshPulse.setColor(Color.white);
                StopCoroutine("doPulse");
                StartCoroutine("doPulse");
            }
        }
    }

    // this is to make selections via auto select (x axis) look better
    protected bool axisInput;

    // does the container scroll with mouse / touch input
    protected bool grabbed;
    protected Vector3 grabPosOffset;
    public Vector3 destPos { get; set; }
    public float minY;
    public float maxY;
    public float minX;
    public float maxX;

    // select this index after performing a layout.
    // only a reference (connected via gui inpector) is assiged for layout. Otherwise, you are retrieving an element from the pool manager, and this is pushed to front.
    public int autoSelectIndex = -1;

    // ******************************************************************************************************
    // INIT
    // ******************************************************************************************************
    private void Awake( )
    {
    }

    public override void init( )
    {
        // init is idempotent: a second call returns at once, so the pool, background and hilight
        // quads are created only once per container.
        if( initialized == true )
        {
            // already initialized
            return;
        }

        // do this first so that the assigned camera defines the viewport and gui size!
        base.init( );

        // size depends on the camera and viewport that base.init assigns, so it must be computed
        // after base.init and before createBackground reads it.
        size = screenSizeToWorldSize( relToScreen( relSize ) );

        // create background object
        if( showBackground == true )
        {
            createBackground( );
        }

        if( enableSelection == true )
        {
            createHilight( );
        }

        // register the container with the gui
        if( enableSelection == true || scrollable == true )
        {
            // drag event
            SimpleGUI.instance.addElement( this, true );
        }
        else
        {
            SimpleGUI.instance.addElement( this, false );
        }

        initGuiPool( );

        if( clipSelect != null )
        {
            // Add an audio source
            if( audio == null )
            {
                gameObject.AddComponent( typeof( AudioSource ) );
            }

            // Keeps the added source from sounding on its own; the clip plays only from
            // playSelectionAudioClip.
            audio.playOnAwake = false;
        }
    }

    /// <summary>
    /// The background quad is parented to this container and uses its anchor, layer and world size;
    /// with autoResize, layout later resizes it to the merged child bounds.
    /// </summary>
    protected void createBackground( )
    {
        // create background material to occlude stuff beneath...
        GameObject go = new GameObject( "ContainerBackground" );
        quadBg = ( SimpleQuad )go.AddComponent( typeof( SimpleQuad ) );
        quadBg.mat = matBackground;
        quadBg.size = size;
        quadBg.anchorPoint = anchorPoint;
        quadBg.guiLayer = guiLayer;
        quadBg.relPos = Vector2.zero;
        quadBg.useAutoLayout = false;
        go.transform.parent = myTransform;
        quadBg.init( );
    }

    protected void createHilight( )
    {
        if( matHilight != null )
        {
            GameObject go = new GameObject( "ContainerHilight" );
            quadHilight = ( SimpleQuad )go.AddComponent( typeof( SimpleQuad ) );
            quadHilight.mat = matHilight;
            quadHilight.anchorPoint = anchorPoint;
            // The hilight is one layer above the container so that it draws over the background
            // quad.
            quadHilight.guiLayer = guiLayer + 1;
            quadHilight.relPos = Vector2.zero;
            quadHilight.useAutoLayout = false;
            // its parented to this container
            go.transform.parent = myTransform;
            quadHilight.init( );
        }
    }

    /// <summary>
    /// The pool name combines this object's name with the prefab name, so two containers sharing a
    /// prefab still get separate pools. prefabPoolGuiElement must be set before any pool call.
    /// </summary>
    protected string getGuiPoolName( )
    {
	    return gameObject.name + "_" + prefabPoolGuiElement.name;
    }

    protected void initGuiPool( )
    {
        if( prefabPoolGuiElement != null )
        {
            // The pool starts with one object and autoExpands, so retrieveObject keeps handing out
            // elements however many rows are requested.
            ObjectPool objectPool = ObjectPoolMgr.instance.createObjectPool( getGuiPoolName( ), prefabPoolGuiElement, 1 );
            objectPool.autoExpand = true;
	        objectPool.reset( );
        }
    }

    /// <summary>
    /// Each retrieved element is re-initialised, announced to SimpleGUI and appended to
    /// listChildren. Call layout afterwards to position it.
    /// </summary>
    public SimpleGUIElement getGuiPoolElement( )
    {
        GameObject go = ObjectPoolMgr.instance.retrieveObject( getGuiPoolName( ) );
        SimpleGUIElement el = go.GetComponent<SimpleGUIElement>( );

        el.init( );

        SimpleGUI.instance.notifyGuiObject( go );
        addChildElement( el );

        return el;
    }

    public void resetGuiPool( )
    {
	    resetGuiPool(true);
    }

    /// <summary>
    /// Every pooled entry goes back to the pool and is removed from listChildren. Children that did
    /// not come from the pool stay in place.
    /// </summary>
    public void resetGuiPool( bool doLayout )
    {
	    ObjectPool objectPool = ObjectPoolMgr.instance.getObjectPool( getGuiPoolName( ) );
        foreach( ObjectPoolEntry entry in objectPool.list )
        {
            SimpleGUIElement el = entry.obj.GetComponent<SimpleGUIElement>( );
            ObjectPoolMgr.instance.returnObject( entry.obj );
            listChildren.Remove( el );
        }

        if( doLayout == true )
        {
            layout( );
        }
    }

    public List<ObjectPoolEntry> getGuiObjectPool( )
    {
        ObjectPool objectPool = ObjectPoolMgr.instance.getObjectPool( getGuiPoolName( ) );
        return objectPool.list;
    }

    // ******************************************************************************************************
    // SHOW & HIDE
    // ******************************************************************************************************
    public override void show( bool immediate )
    {
        // The container is marked enabled before the children are shown, so that listeners and
        // effects already see it as enabled.
        isEnabled = true;

        if( containerListener != null )
        {
            containerListener.preShowContents( this );
        }

        foreach( SimpleGUIElement el in listChildren )
        {
            el.show( immediate );
        }

        if( textLabel != null )
        {
            textLabel.show( immediate );
        }

        // onShow pushes the clip rect to the children before layout moves them. calcScreenRect
        // then runs again so that the show effect starts from the bounds after layout.
        onShow( );
        layout( );

        // recalc bounds after layout done....
        calcScreenRect( );

        if( effectShow != null )
        {
            effectShow.execute( this );   
        }

        if( containerListener != null )
        {
            containerListener.postShowContents( this );
        }
    }

    /// <summary>
    /// When clipContents is set, every child, not only auto-layout children, gets the same clip
    /// rect.
    /// </summary>
    public override void onShow( )
    {
        // containers are a special case, we need to update the clip rect during the animation
        if( clipContents == true )
        {
            foreach( SimpleGUIElement el in listChildren )
            {
                el.setClipRect( myClipRect );
            }
        }
    }

    public override void hide( bool immediate )
    {
        isEnabled = false;

        if( containerListener != null )
        {
            containerListener.preHideContents( this );
        }

        // With a hide effect and a non-immediate hide, the effect takes the place of hiding the
        // children here, so the children stay visible until the effect ends.
        if( effectHide != null && immediate == false )
        {
            effectHide.execute( this );
        }
        else
        {
            foreach( SimpleGUIElement el in listChildren )
            {
                el.hide( immediate );
            }

            if( textLabel != null )
            {
                textLabel.hide( immediate );
            }

            onHide( );
        }
    }

    public override void onHide( )
    {
    }

    // ******************************************************************************************************
    // POSITION
    // ******************************************************************************************************
    public void animateToPositionGuiRelative( Vector2 relPos, float delayTime, float animTime )
    {
        StartCoroutine( AnimatePositionContainerGui( relPos, delayTime, animTime ) );
    }

    /// <summary>
    /// First waits delayTime in real (unscaled) time, then lerps relPos toward the target over
    /// animTime and runs layout every frame.
    /// </summary>
    public IEnumerator AnimatePositionContainerGui( Vector2 targetRelPos, float delayTime, float animTime )
    {
        bool done = false;
        float currentTime = delayTime;
        while( !done )
        {
            if( currentTime <= 0.0f )
            {
                done = true;
            }
            else
            {
                yield return null;
            }

            currentTime -= SimpleGUI.instance.timeDeltaReal;
        }

        // move onscreen
        done = false;
        // If animTime is 0, t is NaN on the first frame, so the loop never finishes. Pass animTime
        // greater than 0.
        currentTime = 0.0f;

        float t = 0.0f;

        while( !done )
        {
            t = currentTime / animTime;

            if( t >= 1.0f )
            {
                t = 1.0f;
                done = true;
            }

            // This lerps from the current relPos, not from the starting position, so the movement
            // eases out and reaches the target exactly when t reaches 1.
            relPos = Vector2.Lerp( relPos, targetRelPos, t );

            currentTime += SimpleGUI.instance.timeDeltaReal;
            layout( );

            yield return null;
        }

        layout( );
    }

    // ******************************************************************************************************
    // LAYOUT OPERATIONS
    // ******************************************************************************************************
    public List<SimpleGUIElement> getChildren( )
    {
        return listChildren;
    }

    public void sortElements( )
    {
        Util.InsertionSort<SimpleGUIElement>( listChildren, SimpleGUIElement.Compare );
    }

    /// <summary>
    /// Order matters. Children are sorted and laid out first so that their rects are valid before
    /// the mode-specific placement reads their sizes.
    /// </summary>
    public override void layout( )
    {
        updatePosition( );
        // The sort order sets the visual order and the selection indices, because every index
        // counts only auto-layout children in list order.
        sortElements( );

        foreach( SimpleGUIElement el in listChildren )
        {
            el.layout( );
        }

        calcScreenRect( );

        // Position Elements
        if( layoutMode == LayoutMode.VERTICAL ) { layoutVertical( ); }
        else if( layoutMode == LayoutMode.HORIZONTAL ) { layoutHorizontal( ); }
        else if( layoutMode == LayoutMode.GRID ) { layoutGrid( ); }
        else if( layoutMode == LayoutMode.FIXED ) { layoutFixed( ); }

        // if autoResize ensure that the background size is the same as our size
        if( showBackground == true )
        {
            // The bounds are recalculated after placement because the children have just moved.
            calcScreenRect( );
            if( autoResize == true )
            {
                quadBg.setSize( screenSizeToWorldSize( r.getSize() ) );
            }

            quadBg.updatePosition( );
        }

        // A setSelection here also sets timeLastSelectSound to now, so the select sound stays
        // silent for 0.2 s and layout does not click.
        if( enableSelection == true || autoSelectIndex > -1)
        {
            timeLastSelectSound = Time.realtimeSinceStartup;
            // trigger a ShopItemWindow.shopItemSetHandler automatically selected
            if( hasSelectionIndex( autoSelectIndex ) == true )
            {
                setSelection( autoSelectIndex );
		        if( setActiveChildAutoSelect )
                {
                    setActiveChild( getSelection( ), false );
                }
            }
            else if( autoSelectIndex == -1 )
            {
		        if( setActiveChildAutoSelect )
                {
                    setActiveChild( getSelection( ), false );
                }
            }
            else
            {
                setSelection( -1 );
            }
        }

        // destPos is reset to the laid-out position, so a pending scrollContainer does not slide
        // the container back to an old target.
        destPos = myTransform.position;
    }

    /// <summary>
    /// Only auto-layout children can be picked. In FIXED mode each rect is first scaled to the
    /// padding cell size, which changes the child's r as a side effect.
    /// </summary>
    public SimpleGUIElement getElementAtScreenPos( Vector2 screenPos )
    {
        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                continue;
            }

            el.calcScreenRect( );

            if( this.layoutMode == LayoutMode.FIXED )
            {
                el.r.scaleToScreenRelativeSize( this.vRelPadding );
            }

            if( el.r.Contains( screenPos ) == true )
            {
                return el;
            }
        }

        return null;
    }

    /// <summary>
    /// With no children the rect is zero-sized, so isInBounds never hits an empty container, even
    /// one with a fixed relSize.
    /// </summary>
    public override void calcScreenRect( )
    {
        if( listChildren.Count < 1 )
        {
            r.Set( 0.0f, 0.0f, 0.0f, 0.0f ); 
            return; 
        }

        // With autoResize, the rect is the union of the child rects. This includes non-auto-layout
        // children.
        if( autoResize == true )
        {
            int count = 0;
            foreach( SimpleGUIElement el in listChildren )
            {
                RectLL r2 = el.r;
                // define and combine the two bounds
                if( count == 0 )
                {
                    r.Set(
                        r2.left,
                        r2.bottom,
                        r2.getWidth( ),
                        r2.getHeight( ) );
                }
                else
                {
                    r.merge( r2 );
                }

                count++;
            }

            // container calc size does NOT include it's OWN relative size (r.min/r.max)
            // so we have to manually expand it...
            // AABB ll and ur points are calculated and we MUST add in the border to expand outward
            Vector2 border = getBorderScreenOffset( );
	        // The border is added on both sides. y is negative in the offset, hence the -2.
	        // Example: a border of 10×8 screen units grows the rect by 20 in width and 16 in
	        // height.
	        r.expand(border.x * 2.0f, border.y * -2.0f);
        }
        else
        {
            // left, bottom, width, height
            Vector2 xy = guiToScreen( relPos );
            Vector2 wh = relToScreen( relSize );
            // The gui position is the top-left corner, so the bottom is y minus the height.
            r.Set( xy.x, xy.y - wh.y, wh.x, wh.y );
        }
    }

    /// <summary>
    /// y is negated because gui y increases downward while screen y increases upward.
    /// </summary>
    public Vector2 getBorderScreenOffset( )
    {
        return relToScreen( new Vector2( vRelBorder.x, -vRelBorder.y ) );
    }

    public Vector2 getBorderRelOffset( )
    {
        return new Vector2( vRelBorder.x, -vRelBorder.y );    
    }

    /// <summary>
    ///  gets the largest width and largest height of all SimpleGUIElements
    ///  impl function
    /// </summary>
    protected virtual Vector2 getMaxDims( )
    {
        Vector2 maxDims = Vector2.zero;

        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                continue;
            }

            if( el.r.getWidth( ) > maxDims.x )
            {
                maxDims.x = el.r.getWidth( );
            }
            if( el.r.getHeight( ) > maxDims.y )
            {
                maxDims.y = el.r.getHeight( );
            }
        }

        return maxDims;
    }

    /// <summary>
    /// place elements in a vertical / column fashion
    /// impl function
    /// </summary>
    protected virtual void layoutVertical( )
    {
        // apply offsets
        Vector2 curPos = guiToScreen( getInheritedPos( ) );
        curPos += getBorderScreenOffset( );

        // layoutEndY falls to the lowest child bottom in world space. Everything here is in world
        // units, not screen units.
        layoutStartY = myTransform.position.y;
        layoutEndY = layoutStartY;

        // spacing x, y
        Vector2 spacing = relToScreen( new Vector2( 0.0f, -vRelPadding.y ) );

        // align center
        Vector2 maxDims = getMaxDims( );

        // keep track of top and bottom elements
        SimpleGUIElement elFirst = null;
        SimpleGUIElement elLast = null;
        
        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                el.updatePosition();
                continue;
            }

            Vector2 pos = new Vector2( curPos.x, curPos.y );
            if( layoutAlignCenter == true )
            {
                // Centring is done against the widest child. Example: max width 200 and element
                // width 120 shift the element 40 to the right.
                pos.x += maxDims.x * 0.5f - el.r.getWidth( ) * 0.5f;
            }

            el.setPositionScreenAbsolute( pos );
            el.positionLabel( );
            // Each element starts at the previous element's bottom plus the padding, so elements
            // of different heights stack without gaps.
            curPos.y = el.r.getLowerLeft( ).y; // move down by height
            curPos += spacing;

            // set the bottom most element
            // we get the top most element, choose the first viable element, and store it.
            if( elFirst == null )
            {
                elFirst = el;
            }

            elLast = el;
            float bottom = elLast.getTransform().position.y - elLast.getWorldSize().y;
            if (bottom < layoutEndY)
            {
                layoutEndY = bottom;
            }
        }

        // Do some scroll calcs
        layoutStartY = myTransform.position.y;
        if (elFirst != null)
        {
            layoutStartY = elFirst.getTransform().position.y;
        }

        if (elLast == null)
        {
            layoutEndY = layoutStartY;
        }

        // layoutSpacer adds extra scroll room below the last element. layoutSizeY is positive when
        // the content extends downward.
        layoutEndY += layoutSpacer;
        layoutSizeY = layoutStartY - layoutEndY;

        minY = layoutStartY;
        // Scrolling up in world space shows lower content, so the scroll range runs from the top
        // of the first element up by the content height.
        maxY = layoutStartY + layoutSizeY;
    }

    /// <summary>
    /// place elements in a row fashion
    /// impl function
    /// </summary>
    protected virtual void layoutHorizontal( )
    {
        // apply offsets
        Vector2 curPos = guiToScreen( getInheritedPos( ) );
        curPos += getBorderScreenOffset( );

        layoutStartX = myTransform.position.x;
        float layoutEndX = layoutStartX;

        // spacing x, y
        Vector2 spacing = relToScreen( new Vector2( vRelPadding.x, 0.0f ) );

        // align center
        Vector2 maxDims = getMaxDims( );

        // keep track of first and last elements
        SimpleGUIElement elFirst = null;
        SimpleGUIElement elLast = null;

        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                el.updatePosition();
                continue;
            }

            Vector2 pos = new Vector2( curPos.x, curPos.y );
            if( layoutAlignCenter == true )
            {
                // Centring is done against the tallest child, moving down because screen y of the
                // position is the element's top.
                pos.y -= maxDims.y * 0.5f - el.r.getHeight( ) * 0.5f;
            }

            el.setPositionScreenAbsolute( pos );
            el.positionLabel( );
            curPos.x = el.r.getLowerRight( ).x; // increment by width
            curPos += spacing;

            // we get the first element, choose the first viable element, and store it. the last viable element will be the last element
            if( elFirst == null )
            {
                elFirst = el;
            }

            elLast = el;
            float x = elLast.getWorldBounds( ).max.x;
            if( x > layoutEndX )
            {
                layoutEndX = x;
            }
        }

        layoutStartX = myTransform.position.x;
        if( elFirst != null )
        {
            layoutStartX = elFirst.getTransform( ).position.x;
        }
        
        if( elLast == null )
        {
            layoutEndX = layoutStartX;
        }
        
        layoutEndX += layoutSpacer;
        layoutSizeX = layoutEndX - layoutStartX;

        // The value is clamped so that a layoutSpacer larger than the negative content still gives
        // a range of at least 0.
        if( layoutSizeX < 0.0f )
        {
            layoutSizeX = 0.0f;
        }

        // Horizontal scroll moves left. The range is [-size, 0] here, but clampScrollPos uses
        // layoutStartX - layoutSizeX to layoutStartX instead.
        minX = -layoutSizeX;
        maxX = minX + layoutSizeX;
    }

    /// <summary>
    ///  gridSize is the width of one row, then it moves down and starts the next row
    /// impl function
    /// </summary>
    protected virtual void layoutGrid( )
    {
        // apply offsets
        Vector2 curPos = guiToScreen( getInheritedPos( ) );
        curPos += getBorderScreenOffset( );

        layoutStartX = myTransform.position.x;
        layoutStartY = myTransform.position.y;

        // spacing x, y
        float spacingX = relToScreen( new Vector2( vRelPadding.x, 0.0f ) ).x;
        float spacingY = relToScreen( new Vector2( 0.0f, -vRelPadding.y ) ).y;

        // align center
        Vector2 maxDims = getMaxDims( );

        float xPosOrig = curPos.x;

        int y = 0;
        int x = 0;
        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                el.updatePosition();
                continue;
            }

            // Every cell has the size of the largest child, so mixed sizes line up in columns and
            // rows.
            el.setPositionScreenAbsolute( curPos );
            curPos.x += maxDims.x;
            curPos.x += spacingX;

            x++;
            // gridSize is the number of columns. A value of 0 or less never wraps, so everything
            // stays on one row.
            if(x == gridSize)
            {
                x = 0;
                curPos.y -= maxDims.y;
                curPos.y += spacingY; // move down by height
                curPos.x = xPosOrig;

                y++;
            }

        }

        // good for snapping scrollable elements, and doing mouse / finger input
        minY = layoutStartY;
        // layoutSizeY is not recalculated in grid mode, so the range keeps the value from the last
        // vertical or fixed layout.
        maxY = layoutStartY + layoutSizeY;
    }

    /// <summary>
    ///  gridSize is the width of one row, then it moves down and starts the next row
    /// impl function
    /// </summary>
    protected virtual void layoutFixed( )
    {
        // apply offsets
        Vector2 curPos = guiToScreen( getInheritedPos( ) );
        curPos += getBorderScreenOffset( );

        layoutStartX = myTransform.position.x;
        layoutStartY = myTransform.position.y;
        layoutEndY = layoutStartY;

        // spacing x, y
        float spacingX = relToScreen( new Vector2( vRelPadding.x, 0.0f ) ).x;
        float spacingY = relToScreen( new Vector2( 0.0f, -vRelPadding.y ) ).y;

        float xPosOrig = curPos.x;

        int y = 0;
        int x = 0;
        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                el.updatePosition( );
                continue;
            }

            // FIXED cells are spaced by the padding alone, so vRelPadding is the cell pitch
            // regardless of child size. Picking scales rects to the same size.
            el.setPositionScreenAbsolute( curPos );
            curPos.x += spacingX;

            // keep track of the bottom most element
            float bottom = el.getTransform( ).position.y - el.getWorldSize( ).y;
            if( bottom < layoutEndY )
            {
                layoutEndY = bottom;
            }

            x++;
            if( x == gridSize )
            {
                x = 0;
                curPos.y += spacingY; // move down by height

                curPos.x = xPosOrig;

                y++;
            }
        }

        layoutSizeY = layoutStartY - layoutEndY;

        // good for snapping scrollable elements, and doing mouse / finger input
        minY = layoutStartY;
        maxY = layoutStartY + layoutSizeY;
    }

    // ******************************************************************************************************
    // PICKING
    // ******************************************************************************************************
    public override bool isInBounds( Vector2 pos, int fingerId )
    {
        // we only pick our container bounds
        if( r.Contains( pos ) == true )
        {
            return true;
        }

        return false;
    }

    public override bool isContainer( )
    {
        return true;
    }

    /// <summary>
    /// Pooled children are destroyed too, not returned to the pool.
    /// </summary>
    public void destroyContents( )
    {
        foreach( SimpleGUIElement el in listChildren )
        {
            Destroy( el.gameObject );
        }
        
        listChildren.Clear( );
        setSelection( -1 );
    }

    // ******************************************************************************************************
    // FILL CONTAINER
    // ******************************************************************************************************
    /// <summary>
    /// IMPORATNT. we first clear the SimpleGUIElements, but the pool will lose it's reference if anything else is performed first
    /// </summary>
    public void clearChildren( bool hideChildren, Transform tNewParent )
    {
        // The selection is cleared first and the list is emptied before setSelection(-1) runs, so
        // no listener sees a stale child.
        selection = null;

        foreach( SimpleGUIElement el in listChildren )
        {
            // Each child is reparented to tNewParent and is no longer owned by this container; it
            // is not destroyed.
            el.clearParent( tNewParent );
            
            // WARNING: this is so that the children don't fight with the hidden parent. No use cases yet
            if( hideChildren == true )
            {
                el.hide( true );
            }
        }
        
        listChildren.Clear( );
        setSelection( -1 );
    }

    public void clearSelection( )
    {
        if( enableSelection == false )
        {
            return;
        }
            
        setSelection( -1 );
    }

    // ******************************************************************************************************
    // SELECTION OPERATIONS
    // ******************************************************************************************************
    /// <summary>
    ///  play the selection sound, at most once every 0.2 seconds
    /// </summary>
    protected void playSelectionAudioClip( )
    {
        // The 0.2 s throttle uses real time, so it still works while the game's time scale is 0.
        if( clipSelect != null && Time.realtimeSinceStartup - timeLastSelectSound > 0.2f )
        {
            timeLastSelectSound = Time.realtimeSinceStartup;
            if( audio.isPlaying )
            {
                audio.Stop( );
            }

            audio.clip = clipSelect;
            audio.Play( );
        }
    }

    /// <summary>
    /// index counts only auto-layout children. Any negative index or an index out of range clears
    /// the selection and hides the hilight.
    /// </summary>
    public virtual void setSelection( int index )
    {
        // activate hilight if index not -1. This way 'no selection' can exist
        if( quadHilight != null )
        {
            if( index < 0 )
            {
                quadHilight.hide( true );
            }
            else
            {
                quadHilight.show( true );
            }
        }

        int count = 0;
        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                continue;
            }

            if( count == index )
            {
                selection = el;
                el.calcScreenRect();

                // set the bounds of the slection
                if (quadHilight != null)
                {
                    // The hilight spans the widest child from the left border, at the height of
                    // the selected child, so rows of different widths get a bar of the same width.
                    Vector2 xy = guiToScreen(getInheritedPos());
                    xy += getBorderScreenOffset();
                    quadHilight.setSize(
                        screenSizeToWorldSize(
                            new Vector2(
                                getMaxDims().x,
                                el.r.getSize().y
                                )
                            )
                        );
                    quadHilight.setPositionScreenAbsolute(
                        new Vector2(
                        xy.x,
                        el.r.getUpperLeft().y // left, top
                        )
                    );
                }

                if( containerListener != null )
                {
                    containerListener.selectionChanged( this );
                }

                runSelectionEffects( );
                playSelectionAudioClip( );

                return;
            }
            count++;
        }

        // Clearing the selection reaches onSelectionChangedInternal and the effects only when a
        // listener is set. No sound plays.
        selection = null;

        if( containerListener != null )
        {
            onSelectionChangedInternal();
            containerListener.selectionChanged( this );
            runSelectionEffects( );
        }

        if( quadHilight != null )
        {
            quadHilight.hide( true );
        }
    }

    /// <summary>
    /// NOTE: this should only run for auto layout elements. Auto Selection doesn't work for anything else.
    /// </summary>
    protected void runSelectionEffects( )
    {
        // Deactivated effects run on every non-selected auto-layout child each time, not only on
        // the one that was selected before.
        if( effectActivated == null && effectDeactivated == null )
        {
            return;
        }

        SimpleGUIElement elSelect = getSelection( );
        
        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                continue;
            }

            if( el == elSelect )
            {
                if( effectActivated != null )
                {
                    effectActivated.execute( el );
                }
            }
            else
            {
                if( effectDeactivated != null )
                {
                    effectDeactivated.execute( el );
                }
            }
        }
    }

    /// <summary>
    /// Only SimpleGUIMesh children are tinted: the active one white, the others grey. indexFound is
    /// the auto-layout index and stays -1 if elemActive is not a mesh.
    /// </summary>
    public void setActiveChild( SimpleGUIElement elemActive, bool triggerSelection )
    {
        int count = 0;
        int indexFound = -1;
        meshPulse = null;
        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                continue;
            }

            if( el is SimpleGUIMesh )
            {
                SimpleGUIMesh mesh = ( SimpleGUIMesh )el;
                if( el == elemActive )
                {
                    // The previous pulse mesh was released (whitened) before the loop, so its grey
                    // tint stays; assigning meshPulse restarts the pulse coroutine on the new one.
                    meshPulse = mesh;
                    indexFound = count;

                    // we do color instead of SimpleTween on alpha, because we want to blend, not completely hide
                    mesh.setColor( Color.white );
                    if( mesh.getTextElement() != null )
                    {
                        mesh.getTextElement().setTextColor(Color.white);
                    }
                }
                else
                {
                    mesh.setColor( Color.grey );
                    if( mesh.getTextElement() != null )
                    {
                        mesh.getTextElement().setTextColor(Color.grey);
                    }
                }

                mesh.updateMesh( );
            }

            count++;
        }

        if( triggerSelection == true && indexFound > -1 )
		{
			setSelection(indexFound);
		}
    }

    /// <summary>
    /// The colour pulses between white and half grey, one second per leg, in real time. It stops
    /// when m_meshPulse becomes null and pauses while the mesh is disabled.
    /// </summary>
    protected IEnumerator doPulse()
    {
        // lerp back and forth between the two colors
        float t = 0.0f;
        float currentTime = 0.0f;
        int lerpCount = 0;

        // The first leg eases from the mesh's current colour to white. After that the legs
        // alternate between white and grey.
        Color targetColor = Color.white;
        Color startColor = Color.white;

        Color colorWhite = Color.white;
        Color colorGrey = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
        
        if( m_meshPulse != null )
        {
            startColor = m_meshPulse.color;
        }
        
        while( m_meshPulse != null )
        {
            if( m_meshPulse.isEnabled == true )
            {
                t = currentTime / 1.0f;

                if( t >= 1.0f )
                {
                    t = 1.0f;
                }
                
                // THIS is different from the SimpleTween code. Lerping from color to color, not alpha to alpha.
                m_meshPulse.setColor( Color.Lerp( startColor, targetColor, t ) );
			    m_meshPulse.updateMesh();

                if( m_meshPulse.hasText( ) == true )
                {
                    m_meshPulse.getTextElement( ).setTextAlpha( m_meshPulse.color.a );
                }
                
                currentTime += SimpleGUI.instance.timeDeltaReal;
                // An exact comparison is fine here because t was clamped to exactly 1.0 above.
                if (t == 1.0f)
                {
                    lerpCount++;
                    currentTime = 0.0f; // restart the lerp timer for the next 1 sec lerp time
                    if( lerpCount % 2 == 0 )
                    {
			            targetColor = colorWhite;
                        startColor = colorGrey;
                    }
                    else
                    {
                        targetColor = colorGrey;
                        startColor = colorWhite;
                    }
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// scrollable containers don't have selection - prevent a selection between no elements existing
    /// NOTE: this should only run for auto layout elements. Auto Selection doesn't work for anything else.
    /// </summary>
    /// <param name="index"></param>
    public bool hasSelectionIndex(int index)
    {
        if (index < 0)
        {
            return false;
        }
        int count = 0;
        foreach (SimpleGUIElement el in listChildren)
        {
            if (el.useAutoLayout == false)
            {
                continue;
            }

            if(count == index)
            {
                return true;
            }

		    count++;
        }

        return false;
    }

    protected virtual void onSelectionChangedInternal()
    {
    }

    public int getSelectionCount( )
    {
        int count = 0;
        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                continue;
            }

            count++;
        }

        return count;
    }
    public int getSelectionIndex( )
    {
        int count = 0;
        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                continue;
            }

            if( el == selection )
            {
                return count;
            }

            count++;
        }

        return -1;
    }

    public SimpleGUIElement getSelection( )
    {
        return selection;
    }

    // ******************************************************************************************************
    // CONTAINER LISTENER
    // ******************************************************************************************************
    public void setContainerListener( ContainerListener listener )
    {
        containerListener = listener;
    }
    public void setContainerMouseListener(ContainerMouseListener listener)
    {
        containerMouseListener = listener;
    }
    // ******************************************************************************************************
    // INPUT HANDLING
    // ******************************************************************************************************
    // ******************************************************************************************************
    // SCROLL CONTAINER
    // ******************************************************************************************************
    /// <summary>
    /// the container scrolls, and the mouse shows the currently selected item (at all times) - some container children will have a clip rect (hence the clip rendering in SimpleGUISElement
    /// </summary>
    protected Vector3 clampScrollPos( Vector3 v )
    {
	    if (layoutMode == LayoutMode.HORIZONTAL)
	    {
	        Vector3 clamped = v;
		    clamped.x = Mathf.Clamp(v.x, layoutStartX - layoutSizeX, layoutStartX);
		    return clamped;
	    }
	    else if (layoutMode == LayoutMode.VERTICAL)
        {
	        Vector3 clamped = v;
		    clamped.y = Mathf.Clamp(v.y, layoutStartY, maxY);
		    return clamped;
	    }

	    return v;
    }

    /// <summary>
    ///  get a point in world space by projecting the screenpoint x , y onto
    ///  2D space of the current gui.
    /// </summary>
    /// <returns>A vector in world space.</returns>
    /// <param name="posScreen">Screen position.</param>
    protected Vector3 getWorldPointAnchor( Vector2 posScreen )
    {
        Vector3 v = myCam.ScreenToWorldPoint( new Vector3( posScreen.x, posScreen.y, myCam.near ) );
        v.z = myTransform.position.z;

        // get the modified axis	
        if (layoutMode == LayoutMode.VERTICAL || layoutMode == LayoutMode.GRID || layoutMode == LayoutMode.FIXED)
	    {
		    v.x = myTransform.position.x;
	    }
	    else
	    {
		    v.y = myTransform.position.y;
	    }

	    return v;
    }

    public override void processMouseAndKey()
    {
    }

    public override void onMouseEnter( )
    {
        if(containerMouseListener != null)
        {
            containerMouseListener.mouseEnter(this);
        }
    }

    public override void onMouseHover()
    {
        if(containerMouseListener != null)
        {
            containerMouseListener.mouseHover(this);
        }
    }

    public override void onMouseLeave( )
    {
        if(containerMouseListener != null)
        {
            containerMouseListener.mouseLeave(this);
        }
    }
    
    // ******************************************************************************************************
    // CONTROLLER
    // ******************************************************************************************************
    public override void processController( )
    {
        // The second axis is read only when the first gives no input on this frame, so the primary
        // axis takes priority.
        if( controlAxis != InputHandler.ControllerInput.NONE )
        {
            if( processControllerAxis( controlAxis, false ) == false && controlAxis2 != InputHandler.ControllerInput.NONE )
            {
                processControllerAxis( controlAxis2, invertControlAxis2 );
            }
        }
        if( controlBtnPress != InputHandler.ControllerInput.NONE && enableSelection == true &&
            InputHandler.instance.mapControllerInput[ controlBtnPress ].getButtonDown( ) == true )
        {
            simulatePressSelection( );
        }
    }

    /// <summary>
    /// axis is passed in because we may want to run a special axis (i.e. the player bool zoom modifier)
    /// </summary>
    /// <param name="axis"></param>
    public virtual bool processControllerAxis( InputHandler.ControllerInput axis, bool invertAxis )
    {
        axisInput = false;

	    if (enableSelection == true)
        {
            int axisDiscrete = InputHandler.instance.mapControllerInput[ axis ].getAxisDiscreteWithInterval( );
            if( invertAxis == true )
            {
                axisDiscrete = -1 * axisDiscrete;
            }

            // Positive axis values mean up, or previous, for column and grid layouts, but next for
            // HORIZONTAL and FIXED. That way right steps forward in a row.
            if( axisDiscrete == 1 )
            {
                axisInput = true;

                if( this.layoutMode == LayoutMode.VERTICAL ) { prevSelection( ); }
                else if( this.layoutMode == LayoutMode.GRID ) { prevSelection( ); }
                else { nextSelection( ); }
            }
            else if( axisDiscrete == -1 )
            {
                axisInput = true;
                
                if( this.layoutMode == LayoutMode.VERTICAL ) { nextSelection( ); }
                else if( this.layoutMode == LayoutMode.GRID ) { nextSelection( ); }
                else { prevSelection( ); }
            }
            else
            {
                axisInput = false;
            }
        }
        else if( scrollable == true )
        {
		    int axisDiscrete = InputHandler.instance.mapControllerInput[ axis ].getAxisDiscrete( );
            if( invertAxis == true )
            {
                axisDiscrete = -1 * axisDiscrete;
            }

            if( axisDiscrete != 0 )
            {
                axisInput = true;
                // The first frame with input only sets grabbed, so the movement starts on the next
                // frame.
                if (!grabbed)
                {
                    grabbed = true;
                }
                else
                {
                    // get world point of a point in the center of the container
                    grabPosOffset = getWorldPointAnchor(r.getCenter()) - myTransform.position;
                    // move the point grabbed to the left or right. Clamp via slowing the move speed as it approaches the start/end
                    Vector2 posDragTo = r.getCenter() + axisDiscrete * Vector2.one * 0.5f * GameActorPlayer.instance.getSwipeLook().sensitivity;
                    destPos = getWorldPointAnchor(posDragTo) - grabPosOffset;
                    destPos = clampScrollPos(destPos);
                    myTransform.position = Vector3.Lerp(myTransform.position, destPos, SimpleGUI.instance.timeDeltaReal * 7.0f);
                }
            }
            else
            {
                grabbed = false;
                // Releasing the stick starts a coroutine every frame while no input arrives. Each
                // one stops on the next frame when grabbed is set again, or once the container
                // reaches destPos.
                StartCoroutine(scrollContainer());
            }
        }

        return axisInput;
    }

    public void simulatePressSelection( )
    {
        SimpleGUIElement el = getSelection( );
        if( el != null && el is SimpleButton )
        {
            ( ( SimpleButton )el ).simulatePress( );
        }
    }

    protected void nextSelection( )
    {
        int selectionIndex = getSelectionIndex( );
        int selectionCount = getSelectionCount( );
        print( "nextSelection: index: " + selectionIndex + " count: " + selectionCount );
        // At the last index the selection moves into containerNext, if it is set; otherwise it
        // stays on the last element. With no selection, the index is -1, so the first element gets
        // selected.
        if( selectionIndex < selectionCount - 1 )
        {
            setSelection( selectionIndex + 1 );
            setActiveChild( getSelection( ), false );
        }
        else if( containerNext != null )
        {
            clearSelection( );
            containerNext.setSelection( 0 );
        }

        // The auto press runs even when the selection did not move or has passed into another
        // container, so it then presses this container's current selection, if any.
        if( controlAutoBtnPress == true )
        {
            simulatePressSelection( );
        }
    }

    protected void prevSelection( )
    {
        int selectionIndex = getSelectionIndex( );
        if( selectionIndex > 0 )
        {
            setSelection( selectionIndex - 1 );
            setActiveChild( getSelection( ), false );
        }
        else if( containerPrev != null )
        {
            clearSelection( );
            containerPrev.setSelection( 0 );
        }
        
        if( controlAutoBtnPress == true )
        {
            simulatePressSelection( );
        }
    }

    protected void ensureSelectionVisible( )
    {
    }

    // ******************************************************************************************************
    // TOUCH & SOCKETS INPUT
    // ******************************************************************************************************
    public override bool processActivated( Vector2 pos, int fingerId )
    {
        posActivated = pos;

        if( scrollable == true )
        {
            grabbed = true;
            // The offset keeps the content from jumping under the finger: the grab point is
            // tracked, not the container origin. Only the scroll axis follows the pointer.
            grabPosOffset = getWorldPointAnchor( pos ) - myTransform.position;
            destPos = getWorldPointAnchor(pos) - grabPosOffset;
	    }

        return true;
    }

    public override bool processActiveContinued( Vector2 pos, Vector2 posDelta, int fingerId )
    {
        // The position lerps toward the clamped target rather than snapping, so the drag lags a
        // little behind the finger.
        destPos = getWorldPointAnchor( pos ) - grabPosOffset;
	    destPos = clampScrollPos(destPos);
	    myTransform.position = Vector3.Lerp(myTransform.position, destPos, SimpleGUI.instance.timeDeltaReal * 7.0f);

        return true;
    }

    /// <summary>
    /// deselect the selection on scroll this is NECESSARY to prevent a child from running effectActivated (hypothetically having some change iffect on the container layout)
    /// </summary>
    public override bool processDeactivated( Vector2 pos, int fingerId )
    {
        if( scrollable == true )
        {
            grabbed = false;
            StartCoroutine( scrollContainer( ) );
        }

        return true;
    }

    public override bool processReleased( Vector2 pos, int fingerId )
    {
	    posReleased = pos;

	    // A release more than 5% of the screen height from the press counts as a scroll rather
	    // than a tap, and clears the selection when resetSelectionOnScroll is set.
	    if (Vector2.Distance(posActivated, posReleased) > Screen.height * SimpleGUI.TAP_DISTANCE)
	    {
            if( resetSelectionOnScroll == true )
            {
		        setSelection(-1);
            }
        }

        if( scrollable == true )
        {
            grabbed = false;
            StartCoroutine( scrollContainer( ) );
        }

        return true;
    }

    public override bool processSingleTap( Vector2 pos, int fingerId )
    {
        if( enableSelection == true )
        {
            processSelect( pos );
        }

        return true;
    }

    /// <summary>
    /// The hit test matches picking: only auto-layout children count, and FIXED rects are scaled to
    /// the padding cell. A tap outside every child clears the selection.
    /// </summary>
    protected virtual void processSelect( Vector2 pos )
    {
        print( "processSelect: " + gameObject.name + " pos: " + pos );
        int count = 0;
        foreach( SimpleGUIElement el in listChildren )
        {
            if( el.useAutoLayout == false )
            {
                continue;
            }

            el.calcScreenRect();

            if (this.layoutMode == LayoutMode.FIXED)
            {
                el.r.scaleToScreenRelativeSize(this.vRelPadding);
            }

            if( el.r.Contains( pos ) == true )
            {

                // Tapping the selected element again either deselects it or reselects it, which
                // reruns the listener, the effects and the sound.
                if( getSelection() == el)
                {
			        if(deselectOnSameSelection)
			        {
				        setSelection(-1);
			        }
			        else
			        {
	                    setSelection( count );
                    }
                }
                else
                {
                    setSelection( count );
                }
        
                return;
            }

            count++;
        }

        print( "no selection found: " + gameObject.name );
        this.setSelection(-1);
    }

    /// <summary>
    /// The container eases toward destPos at real delta times 3 each frame. It stops when it is
    /// within 0.01 world units or when a new grab starts.
    /// </summary>
    protected virtual IEnumerator scrollContainer( )
    {
        bool done = false;
        while( !done )
        {
            if( grabbed == true )
            {
                done = true;
            }
            else if( Vector3.Distance( myTransform.position, destPos ) < 0.01f )
            {
                done = true;
            }
            else
            {
                myTransform.position = Vector3.Lerp( myTransform.position, destPos, SimpleGUI.instance.timeDeltaReal * 3.0f );
            }

            yield return null;
        }
    }
}
