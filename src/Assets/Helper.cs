/*
 * Deserializes XML into objects and serializes objects back to XML strings with XmlSerializer,
 * using the runtime type of the instance passed as which as the target type. LoadXML reads a
 * TextAsset from Resources, passes it to LoadXMLFromAsset and caches the result by filename in the
 * static loadedFiles table. Every method logs success, or logs the exception and rethrows it.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using UnityEngine;

[Serializable]
public class Helper : MonoBehaviour
{
	[NonSerialized]
	public static Hashtable loadedFiles = new Hashtable();
	
	public static object LoadXML(object which, string filename)
	{
		if (loadedFiles.ContainsKey(filename)) return loadedFiles[filename];

		try
		{
			// If nothing at that path is a TextAsset, asset is null and LoadXMLFromAsset fails
			// inside its own try, so the error is logged twice before it reaches the caller.
			TextAsset asset = Resources.Load(filename) as TextAsset;
			object file = LoadXMLFromAsset(which, asset);
			loadedFiles[filename] = file;
			
			Debug.Log("LoadXML() SUCCESS! File: " + filename);
			
			return file;
		}
		catch (Exception e)
		{
			Debug.LogError("LoadXML() ERROR! File: " + filename + " -> Reason: " + e.ToString());
			throw e;
		}
	}
	
	public static object LoadXMLFromAsset(object which, TextAsset asset)
	{
		try
		{
			MemoryStream stream = new MemoryStream(asset.bytes);
			
			// Only the runtime type of which is used here; its field values are never read.
			XmlSerializer serializer = new XmlSerializer(which.GetType());
			object result = serializer.Deserialize(stream);
			
			Debug.Log("LoadXMLFromAsset() SUCCESS: " + asset.name);
			
			return result;
		}
		catch (Exception e)
		{
			Debug.LogError("LoadXMLFromAsset() ERROR! Reason: " + e.ToString());
			throw e;
		}
	}
	
	public static object LoadXMLFromString(object which, string asset)
	{
		try
		{
			MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(asset));
			
			XmlSerializer serializer = new XmlSerializer(which.GetType());
			object result = serializer.Deserialize(stream);
			
			Debug.Log("LoadXMLFromString() SUCCESS.");
			
			return result;
		}
		catch (Exception e)
		{
			Debug.LogError("LoadXMLFromString() ERROR! Reason: " + e.ToString());
			throw e;			
		}		
	}
	
	public static string SaveXMLToString(object which)
	{
		try
		{
			MemoryStream stream = new MemoryStream();
			
			XmlSerializer serializer = new XmlSerializer(which.GetType());
			
			XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
			serializer.Serialize(writer, which);
			
			stream = writer.BaseStream as MemoryStream;
			
			Debug.Log("SaveXMLToString() SUCCESS.");
			
			return Encoding.UTF8.GetString(stream.ToArray());
		}
		catch (Exception e)
		{
			Debug.LogError("SaveXMLToString() ERROR! Reason: " + e.ToString());
			throw e;
		}		
	}
}
