using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a journal entry (a book's text). Entries come from Resources/Data/journal.txt, one per
/// line: id TAB title TAB text ("\n" in the text starts a new line).
/// </summary>
public class GuiReadPanel : MonoBehaviour
{
	public static GuiReadPanel instance;
	
	public SimpleText txtTitle;
	public SimpleText txtBody;
	
	protected Dictionary<string, string[]> entries;
	
	void Awake()
	{
		instance = this;
	}
	
	public void setJournalEntryId(string id)
	{
		if (entries == null)
		{
			entries = new Dictionary<string, string[]>();
			foreach (string[] cols in FileMgr.getResourceDataRows("journal", 3))
			{
				entries[cols[0]] = cols;
			}
		}
		string[] entry;
		if (entries.TryGetValue(id, out entry))
		{
			txtTitle.setText(entry[1]);
			txtBody.setText(entry[2].Replace("\\n", "\n"));
		}
		else
		{
			txtTitle.setText(string.Empty);
			txtBody.setText(string.Empty);
		}
	}
}
