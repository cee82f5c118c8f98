using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Yes/no dialog. Its buttons report to it (their objHandler is the dialog's object). On a
/// button's release the dialog hides and passes the button to the caller's handler, with
/// elemData1 = the chosen command and getDataObject() = the data.
/// </summary>
public class GuiConfirmDialog : SimpleEventHandler
{
	public static GuiConfirmDialog instance;
	
	public SimpleText txtMessage;
	public SimplePushButton btnConfirm;
	public SimplePushButton btnCancel;
	public SimpleGUIElement background;	// optional panel behind the dialog
	
	protected SimpleEventHandler handler;
	protected bool isModal;
	protected float timeAcceptInput;
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// modal: while shown only the two buttons receive input. delay: real seconds before the
	/// buttons answer (keeps the tap that opened the dialog from confirming it).
	/// </summary>
	public void showConfirmDialog(SimpleEventHandler handler, bool modal, string text, object data, string cmdConfirm, string cmdCancel)
	{
		showConfirmDialog(handler, modal, text, data, cmdConfirm, cmdCancel, 0f);
	}
	
	public void showConfirmDialog(SimpleEventHandler handler, bool modal, string text, object data, string cmdConfirm, string cmdCancel, float delay)
	{
		this.handler = handler;
		txtMessage.setText(text);
		btnConfirm.elemData1 = cmdConfirm;
		btnCancel.elemData1 = cmdCancel;
		btnConfirm.setDataObject(data);
		btnCancel.setDataObject(data);
		
		if (background != null) background.show(true);
		txtMessage.show(true);
		btnConfirm.show(true);
		btnCancel.show(true);
		
		isModal = modal;
		if (modal)
		{
			List<SimpleGUIElement> modalElements = new List<SimpleGUIElement>();
			modalElements.Add(btnConfirm);
			modalElements.Add(btnCancel);
			SimpleGUI.instance.setModalElements(modalElements);
		}
		timeAcceptInput = Time.realtimeSinceStartup + delay;
	}
	
	public bool isDialogEnabled()
	{
		return btnConfirm.isEnabled;
	}
	
	public void hide()
	{
		if (isModal) SimpleGUI.instance.clearModal();
		isModal = false;
		if (background != null) background.hide(true);
		txtMessage.hide(true);
		btnConfirm.hide(true);
		btnCancel.hide(true);
	}
	
	public override void onEvent(SimpleGUIElement elem)
	{
		if (((SimpleButton)elem).btnState != SimpleButton.ButtonState.BTN_RELEASED || Time.realtimeSinceStartup < timeAcceptInput)
		{
			return;
		}
		hide();
		handler.onEvent(elem);
	}
}
