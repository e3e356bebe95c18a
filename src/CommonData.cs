/*
 * Declares scene kinds and a serializable holder for an integer array.
 */
using UnityEngine;

public enum kSceneType
{
    Scene,
    TopScene,
    GameScene,
    ResultScene,
    ManualScene,
    ContinueScene,
    StopScene,
}

[System.Serializable]
public class ArrayIndexes
{
	public int []indexes;
}

internal class CommonDataHolder
{
}
