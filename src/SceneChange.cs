/*
 * Loads the Main scene from Update once a SetAdlib message has set isAdlibOK; SetEveryPlay only
 * records its own flag.
 */
using UnityEngine;

public class SceneChange : MonoBehaviour 
{
	[System.NonSerialized]
	public bool isEveryPlayOK;
	[System.NonSerialized]
	public bool isAdlibOK;	

	void SetEveryPlay()
	{
		isEveryPlayOK = true;
	}

	void SetAdlib()
	{
		isAdlibOK = true;
	}

	void Update()
	{
		if(isAdlibOK)
		{
			Application.LoadLevel ("Main");
		}
	}
}
