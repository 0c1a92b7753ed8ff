/*
 * Holds global lists of boolean and slider options, both empty at start; SearchSlider returns the
 * first slider whose name matches, otherwise null.
 */
using UnityEngine;

public static class GameOptions
{
    public static GameOptionBool[] gameOptionsBool = new GameOptionBool[0];
    public static GameOptionSlider[] gameOptionsSlider = new GameOptionSlider[0];

	public static GameOptionSlider SearchSlider(string optionName)
    {
        for(int i =0; i < gameOptionsSlider.Length; i++)
        {
            if(gameOptionsSlider[i].name == optionName)
            {
                return gameOptionsSlider[i];
            }
        }
        return null;
    }
}
