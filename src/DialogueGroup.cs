/*
 * Serializable dialogue data: DialogueGroupUsed applies a speaker's texture to a renderer, and
 * DialogueGroup steps through an array of lines using a private cursor that callers advance, check
 * and reset.
 */
using System;
using UnityEngine;

//class used in dialogue system.

[Serializable]
public class DialogueGroupUsed
{
    [SerializeField] public string PersoName;
    [SerializeField] public Renderer Render;
    [SerializeField] public Texture2D MatApply;
    [SerializeField] public string PosOfSee;
    [SerializeField] public GameObject Focus;
    [SerializeField] public bool IfSetImg = true;
    
    public void SetImage()
    {
        if (IfSetImg)
        {
            Render.material.SetTexture("_MainTex",MatApply);
        }

    }
}

//class used in dialogue key in dialoguetrigger.

[Serializable]
public class DialogueGroup
{
	[Serializable]
	public class SelfDialogueGroup
	{
		[SerializeField] public int PersoTo;
		[SerializeField] [TextArea(3,10)] public string CurrentDialog;
	}
	[SerializeField] public SelfDialogueGroup[] DialogsTo;
    
	// Dialog index
	int DialogIndex;
	
	public int GetIndex()
	{
		return DialogIndex;
	}
    
	public int AddIndex()
	{
		// Increments before returning, so the first call returns 1.
		DialogIndex++;
		return DialogIndex;
	}
    
	public bool CheckIndex()
	{
		// With three lines, indices 0 to 2 pass and 3 fails.
		if (DialogIndex < DialogsTo.Length)
		{
			return true;
		}
		else
		{
			return false; // return false == faux.
		}
	}

	public void ResetIndex()
	{
		DialogIndex = 0;
	}
}
