/*
 * Lets a button end the scenario early by calling ScenarioMain.NextScene.
 */
using UnityEngine;

public class SkipButton : MonoBehaviour
{
	[SerializeField]
	private GameObject scenarioMainObj;

    public void StageStart()
    {
		scenarioMainObj.GetComponent<ScenarioMain>().NextScene();
    }
}
