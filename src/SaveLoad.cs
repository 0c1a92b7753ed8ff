/*
 * Saves and loads a SaveData with BinaryFormatter, by default to currentFilePath relative to the
 * working directory. Loading a missing file first writes a new empty SaveData there. Both
 * directions set VersionDeserializationBinder. That binder resolves each serialized type against
 * the executing assembly and throws for any type, array element or generic argument from another
 * assembly.
 */
using UnityEngine;
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Reflection;

public class SaveLoad {

	public static string currentFilePath = "PhantarukData.phn";

	public static void Save(SaveData data)
	{
		Save(currentFilePath, data);
	}

	public static void Save(string filePath, SaveData data)
	{
		// FileMode.Create replaces any existing file.
		FileStream fileStream = File.Open(filePath, FileMode.Create);
		BinaryFormatter formatter = new BinaryFormatter()
		{
			Binder = new VersionDeserializationBinder()
		};
		formatter.Serialize(fileStream, data);

		fileStream.Close();
	}

	public static SaveData Load()
	{
		return Load(currentFilePath);
	}

	/// <summary>
	/// A missing file is created at filePath with empty options, and a blank SaveData returned.
	/// </summary>
	public static SaveData Load(string filePath)
	{
		SaveData data = new SaveData();
		if(File.Exists (filePath))
		{
			using FileStream fileStream = File.Open (filePath, FileMode.Open);
			BinaryFormatter formatter= new BinaryFormatter()
			{
				Binder = new VersionDeserializationBinder()
			};
			// The cast throws if the file holds a different root type.
			data = (SaveData)formatter.Deserialize(fileStream);

			fileStream.Close();
		}
		else
		{
			// Writes the blank data so the next load finds a file.
			Save (filePath, data);
		}

		return data;
	}

}

public sealed class VersionDeserializationBinder : SerializationBinder 
{ 
    public override Type BindToType( string assemblyName, string typeName )
    { 
        if ( !string.IsNullOrEmpty( assemblyName ) && !string.IsNullOrEmpty( typeName ))
        { 
            Type typeToDeserialize = null;

            // The assembly name from the stream is replaced with this one, so data saved under a
            // different assembly name still resolves by type name.
            assemblyName = Assembly.GetExecutingAssembly().FullName;

            // The following line of code returns the type. 
            typeToDeserialize = Type.GetType( String.Format( "{0}, {1}", typeName, assemblyName )); 

            // A null from Type.GetType means the name is unknown here. Both that case and a type
            // outside this assembly fall through to the exception, as do empty names.
            if ( typeToDeserialize != null && IsGameType( typeToDeserialize ))
            {
                return typeToDeserialize; 
            }
        } 

        throw new SerializationException( String.Format( "Unexpected type in save data: {0}", typeName ));
    } 

    /// <summary>
    /// Arrays are checked by element type and generic types by every argument, recursively.
    /// GameOptionSlider[] passes if GameOptionSlider is in this assembly, while a generic type from
    /// another assembly fails at the assembly check before its arguments are examined.
    /// </summary>
    private static bool IsGameType( Type type )
    {
        if ( type.HasElementType )
            return IsGameType( type.GetElementType() );
        if ( type.Assembly != Assembly.GetExecutingAssembly() )
            return false;
        if ( type.IsGenericType )
        {
            foreach ( Type argument in type.GetGenericArguments() )
            {
                if ( !IsGameType( argument ))
                    return false;
            }
        }
        return true;
    }
}
