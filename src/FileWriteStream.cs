/*
 * Lays out values as little-endian binary through one BinaryWriter. The composite writers are
 * built from writeInt, writeFloat, writeByte and writeString, and each array, list or table starts
 * with an int count. A reader must take the fields back in the same order. The optional
 * MemoryStream lets the caller get the written bytes afterwards, which is how
 * FileMgr.getSaveGameStream sets it up.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Writes the binary layout FileReadStream reads back.
/// </summary>
public class FileWriteStream
{
	private BinaryWriter bw;
	/// <summary>
	/// Stays null when the single-argument constructor is used, so a caller that needs ms.ToArray()
	/// must use the two-argument form.
	/// </summary>
	public MemoryStream ms;
		
	public FileWriteStream(BinaryWriter bw, MemoryStream ms)
	{
		this.bw = bw;
		this.ms = ms;
	}
	
	public FileWriteStream(BinaryWriter bw)
	{
		this.bw = bw;
		this.ms = null;
	}
	
	public void close()
	{
		// Closing the BinaryWriter also closes its underlying stream, but MemoryStream.ToArray
		// still returns the bytes after that.
		bw.Close();
	}
	
	public void writeByte(byte b)
	{
		bw.Write(b);
	}
	
	public void writeBool(bool b)
	{
		// A bool takes four bytes, an int 1 or 0, which matches readBool.
		if (b == true)
		{
			writeInt(1);
		}
		else
		{
			writeInt(0);
		}
	}
	
	public void writeInt(int i)
	{
		bw.Write(i);
	}
	
	public void writeFloat(float f)
	{
		bw.Write(f);
	}
	
	public void writePositionAndRotation(Transform t)
	{
		writeVector3(t.position);
		writeQuaternion(t.rotation);
	}
	
	/// <summary>
	/// Adds localScale after the pose, so it cannot be read with readPositionAndRotation alone.
	/// </summary>
	public void writeTransform(Transform t)
	{
		writeVector3(t.position);
		writeQuaternion(t.rotation);
		writeVector3(t.localScale);
	}
	
	public void writeVector2(Vector2 v)
	{
		writeFloat(v.x);
		writeFloat(v.y);
	}
	
	public void writeVector3(Vector3 v)
	{
		writeFloat(v.x);
		writeFloat(v.y);
		writeFloat(v.z);
	}
	
	public void writeQuaternion(Quaternion q)
	{
		// Unity stores a Quaternion's fields as x, y, z, w, but this layout puts w first.
		writeFloat(q.w);
		writeFloat(q.x);
		writeFloat(q.y);
		writeFloat(q.z);
	}		
	
	public void writeVector3Array(Vector3[] v)
	{
		// A null array throws here, and an empty one writes only the count 0.
		writeInt(v.Length);
		for (int i=0; i<v.Length; i++)
		{
			writeVector3(v[i]);
		}
	}
	
	public void writeVector2Array(Vector2[] v)
	{
		writeInt(v.Length);
		for (int i=0; i<v.Length; i++)
		{
			writeVector2(v[i]);
		}
	}
	
	public void writeFloatArray(float[] f)
	{
		writeInt(f.Length);
		for (int i=0; i<f.Length; i++)
		{
			writeFloat(f[i]);
		}
	}
	
	public void writeIntArray(int[] n)
	{
		writeInt(n.Length);
		for (int i=0; i<n.Length; i++)
		{
			writeInt(n[i]);
		}
	}
		
	public void writeRGB(Color c)
	{
		// Channels are truncated, not rounded: 0.5 becomes 127; values outside 0..1 do not clamp.
		writeByte((byte)(c.r*255.0f));
		writeByte((byte)(c.g*255.0f));
		writeByte((byte)(c.b*255.0f));
	}
	
	public void writeString(string s)
	{
		if (s != null)
		{
			bw.Write(s);
		}
		else
		{
			// Null is stored as an empty string, so it reads back as "".
			bw.Write(String.Empty);
		}
	}
	
	public void writeStringList(ArrayList list)
	{
		int n = list.Count;
		writeInt(n);
		// The foreach casts each element to string, so any other element type in the ArrayList
		// throws InvalidCastException.
		foreach (string s in list)
		{
			writeString(s);
		}
	}
	
	public void writeStringList(List<string> list)
	{
		int n = list.Count;
		writeInt(n);
		foreach (string s in list)
		{
			writeString(s);
		}
	}
	
	public void writeDataStringList(DataStringList list)
	{
		int n = list.Count;
		writeInt(n);
		foreach (string s in list)
		{
			writeString(s);
		}
	}
	
	public void writeStringTable(Hashtable ht)
	{
		int n = ht.Count;
		writeInt(n);
		
		// Entries come out in whatever order the Hashtable enumerates them. The reader rebuilds a
		// Hashtable, so that order does not change the result.
		IDictionaryEnumerator enumerator = ht.GetEnumerator();
		while (enumerator.MoveNext())
		{
			// These casts throw on a non-string key or value. A null value passes the cast and
			// writeString stores it as an empty string.
			string key = (string)enumerator.Key;
			string val = (string)enumerator.Value;
			writeString(key);
			writeString(val);
		}
	}
	
	public void writePropertyTable(Hashtable ht)
	{
		int n = ht.Count;
		writeInt(n);
		
		IDictionaryEnumerator enumerator = ht.GetEnumerator();
		while (enumerator.MoveNext())
		{
			string key = (string)enumerator.Key;
			// The key goes out as a plain string with no type byte, matching readPropertyTable.
			bw.Write(key);

			if (enumerator.Value == null)
			{
				// A null value gets only its type byte, with no payload after it.
				writeByte(DataTable.TYPE_DATA_STRING_NULL);
				continue;
			}
			
			// These checks match exact boxed types, so a boxed double, long or short falls through
			// to the final else branch.
			if (enumerator.Value is string)
			{
				string val = (string)enumerator.Value;
				writeByte(DataTable.TYPE_STRING);
				writeString(val);
			}
			else if (enumerator.Value is Vector3)
			{
				Vector3 v = (Vector3)enumerator.Value;
				writeByte(DataTable.TYPE_VECTOR3);
				writeVector3(v);
			}
			else if (enumerator.Value is int)
			{
				int intVal = (int)enumerator.Value;
				writeByte(DataTable.TYPE_INT);
				writeInt(intVal);
			}
			else if (enumerator.Value is float)
			{
				float floatVal = (float)enumerator.Value;
				writeByte(DataTable.TYPE_FLOAT);
				writeFloat(floatVal);
			}
			else if (enumerator.Value is DataStringList)
			{
				DataStringList d = (DataStringList)enumerator.Value;
				writeByte(DataTable.TYPE_DATA_STRING_LIST);
				writeDataStringList(d);
			}
			else
			{
				// An unsupported value is written as null, so the reader stays in step with the count.
				writeByte(DataTable.TYPE_DATA_STRING_NULL);
				MonoBehaviour.print (key + " key - FileWriteStream Unknown (************************Type is: " + enumerator.Value.GetType());
			}
		}
	}
}
