using UnityEngine;

/// <summary>
/// IMGUI drop-down showing at most MAX_SIZE rows at a time, with scroll arrows when the list is
/// longer.
/// </summary>
public class ComboBox
{	
	public Rect rect;
	
	protected GUIContent buttonContent;
	protected GUIContent[] listContent;
	
	protected GUIStyle buttonStyle;
	protected string boxStyle;
	protected GUIStyle listStyle;

	
	public Texture texArrowUp;
	public Texture texArrowDown;


	/// <summary>
	/// Static, so only one combo box across all instances counts as open.
	/// </summary>
	protected static bool forceToUnShow = false;
	protected static ComboBox activeCombo;
	private bool isClickedComboButton = false;
    private int selectedItemIndex = 0;
	protected float timeShow;
	protected int listStart;
	
	// the actual rects the arrows are drawn at
	protected Rect rectScrollUp;
	protected Rect rectScrollDown;	
	
	private static int useControlID = -1;
	private
	static int MAX_SIZE = 10;
	private int numToShow;
	protected int tmpItemIndex;
	
	public ComboBox(Rect rect, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
	{
		this.rect = rect;
		this.buttonContent = buttonContent;
		this.listContent = listContent;
		this.buttonStyle = "button";
		this.boxStyle = "box";
		this.listStyle = listStyle;
	}
	
	public ComboBox(Rect rect, GUIContent buttonContent, GUIContent[] listContent, GUIStyle buttonStyle, string boxStyle, GUIStyle listStyle)
	{
		this.rect = rect;
		this.buttonContent = buttonContent;
		this.listContent = listContent;
		this.buttonStyle = buttonStyle;
		this.boxStyle = boxStyle;
		this.listStyle = listStyle;        
	}
    public int Show()
	{        
	 	// we want control back on the player, nevermind the drop down list
        if (forceToUnShow)
        {
            forceToUnShow = false;
            isClickedComboButton = false;
        }
		
        // Opening another combo box closes this one on its next Show.
        if (activeCombo != this && isClickedComboButton)
        {
            isClickedComboButton = false;
        }

        bool done = false;
        // Claimed each call to keep IMGUI control IDs in a stable order, though the value is not
        // used.
        int controlID = GUIUtility.GetControlID(FocusType.Passive);

		// A mouse up while the list is open closes it, unless it was on one of the scroll arrows
		// or came right after the list was opened.
		if (Event.current.type == EventType.MouseUp && isClickedComboButton)
		{
			if (rectScrollUp.Contains(Event.current.mousePosition)) {
				
			}
			else if (rectScrollDown.Contains(Event.current.mousePosition)) {
				
			}
			else {
       		 	// Ignores the mouse up of the click that opened the list, which arrives within 0.2
       		 	// seconds.
       		 	if (Time.time > timeShow+0.2f) {
					done = true;				
				}	
			}
		}

		if (GUI.Button (rect, buttonContent, buttonStyle)) {
            isClickedComboButton = true;
            timeShow = Time.time;
            activeCombo = this;
			resetList(SelectedItemIndex);	
			
			done = false;            			
		}
		
		if (isClickedComboButton) {
			// Rows are 40 pixels tall, so ten rows make a 400 pixel list, drawn to the right of
			// the button.
			Rect listOuter = new Rect(rect.xMax, rect.y, rect.width, 40*numToShow);
			GUI.Box(listOuter,string.Empty,boxStyle);			
			
			if (listContent.Length > numToShow) {
				Rect arrowBoxRect = new Rect(listOuter.xMax,listOuter.y,40, listOuter.height);
				GUI.Box(arrowBoxRect,string.Empty,boxStyle);			
				
				rectScrollUp = new Rect(arrowBoxRect.x,arrowBoxRect.y,40,40);
				if (GUI.Button(rectScrollUp,texArrowUp)) {
					scrollUp();
				}

				rectScrollDown = new Rect(arrowBoxRect.x,arrowBoxRect.yMax-40,40,40);
				if (GUI.Button(rectScrollDown,texArrowDown)) {
					scrollDown();
				}
			}
			
			
			GUIContent[] listResult = new GUIContent[numToShow];
			for (int i=0;i<listResult.Length;i++) {
				// listStart plus numToShow never exceeds the list length, because scrollDown stops
				// at the last item.
				listResult[i] = listContent[i+listStart];				
			}
			tmpItemIndex = GUI.SelectionGrid(listOuter,tmpItemIndex,listResult,1,listStyle);	
			
			
        }		
		
		if (done)
        {
            isClickedComboButton = false;

            // SelectionGrid can return -1 or a stale index; only an index past the end is rejected
            // here.
            if (tmpItemIndex+listStart > listContent.Length-1) {
				Debug.Log("Invalid index selected: "+(tmpItemIndex+listStart));
			}
			else {
				selectedItemIndex = tmpItemIndex+listStart;
				
				Debug.Log("Index selected: " + selectedItemIndex);
				Debug.Log("Content : " + listContent[selectedItemIndex].text);
				buttonContent = listContent[selectedItemIndex];
			}      
 		}
		
		return selectedItemIndex;		
    }	

    public int SelectedItemIndex
    {
        get { return selectedItemIndex; }
        set {
			resetList(value);
			}
    }
	
	// Reset to a configuration where a Show will center the given listContent item
	// upon rendering
	// ideally: 
	//		the item will be centered
	//		at the start of the array if in the first N/2 elements
	//		at the end of the array if in the last N/2 elements
	protected void resetList(int selectIndex) {
		
		selectedItemIndex = selectIndex;
		
		// reset a few vars to starting positions
		numToShow = MAX_SIZE;
		if (numToShow > listContent.Length) numToShow = listContent.Length;
		listStart = 0;
		
		tmpItemIndex = selectedItemIndex;
		
		bool isSet = false;
		// Ends once the selection is visible or the list cannot scroll further.
		while (isSet == false) {
			if (selectedItemIndex > getListEndIndex() && getListEndIndex()+1 < listContent.Length) {	
				scrollDown();
				tmpItemIndex = getListEndIndex() - listStart;		
			}
			else {
				isSet = true;
			}
		}
	}

	protected void scrollUp() {
		if (listStart>0) {
			listStart--;			
		}
	}

	protected void scrollDown() {
		if (getListEndIndex()+1<listContent.Length) {
			listStart++;				
		}
	}
	
	protected int getListEndIndex() {
		return listStart+(numToShow-1);
	}
	
}
