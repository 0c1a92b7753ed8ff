/*
 * Defines the data written to the save file. SaveData uses custom serialization: GetObjectData
 * stores the slider and bool option arrays under fixed keys, and the matching constructor reads
 * them back, so only these two arrays are saved. SaveDataElements holds a level name and an
 * inventory.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveDataElements
{
	public string levelName;
	public PlayerInventory playerInventory;
}

[System.Serializable]
public class SaveData : ISerializable {

	public GameOptionSlider[] gameOptionsSlider;
	public GameOptionBool[] gameOptionsBool;

	public SaveData(){}

    public SaveData(SerializationInfo info, StreamingContext ctxt)
    {
        // These keys must match the ones written in GetObjectData.
        gameOptionsSlider = (GameOptionSlider[])info.GetValue("optionsSlider", typeof(GameOptionSlider[]));
        gameOptionsBool = (GameOptionBool[])info.GetValue("optionsBool", typeof(GameOptionBool[]));
    }
 
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        info.AddValue("optionsSlider", gameOptionsSlider);
		info.AddValue("optionsBool", gameOptionsBool);
    }
}
