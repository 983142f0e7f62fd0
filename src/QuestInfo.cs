/*
 * Describes a quest with its texts, status, expiry, link target and a list of QuestTask entries;
 * each task pairs a required count reqNum with a progress value kept apart from the definition
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestTask
{
	public int kind;
	public QuestCharge charge;
	public int reqNum;
	public string text;
	
	public int progress;
}

public class QuestInfo
{
	public int id;
	public QuestKind type;
	public string title;
	public string startText;
	public string finishText;
	public string itemText;
	public int status;
	public string expiDttm;
	public int	started;
	public List<QuestTask> questTaskList;
	public LinkKind link;
	public int linkParam;
	public string linkParamStr;
	
	public QuestReviewKind review;
}
