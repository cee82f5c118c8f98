/*
 * Serializable record of a quest id, its active steps and its completion flag.
 */
using System;

[Serializable()]
public class QuestDebug 
{	
	public string questId;
	public string[] activeSteps;
	public bool isCompleted;
}
