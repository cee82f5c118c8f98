/*
 * Reads values back from a BinaryReader in the same order and encoding they were written in, so
 * callers must read fields in exactly the writer's sequence. Scalars come straight from the
 * reader, while collections are an Int32 count followed by that many elements. Vectors,
 * quaternions and colours are read one component at a time. The property table mixes value types
 * by putting a DataTable type byte before each value.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class FileReadStream
{
	public BinaryReader br;
		
	public FileReadStream(BinaryReader br)
	{
		this.br = br;
	}
	
	public long getBytesRemaining() {
		// Length minus Position; a 100-byte stream after three readInt calls has 88 bytes left.
		return br.BaseStream.Length - br.BaseStream.Position;
	}
	
	public void close()
	{
		// Closing the BinaryReader also closes its underlying stream.
		br.Close();
	}
	
	public byte readByte()
	{
		return br.ReadByte();
	}
	
	public int readInt()
	{
		return br.ReadInt32();
	}
	
	public bool readBool()
	{
		// Booleans are stored as a four-byte Int32, and any non-zero value reads as true.
		int iVal = br.ReadInt32();
		if (iVal != 0)
		{
			return true;
		}
		return false;
	}
	
	public float readFloat()
	{
		return br.ReadSingle();
	}
	
	public string readString()
	{
		// BinaryReader strings carry their own length prefix, so no separate count is read here.
		return br.ReadString();
	}
	
	// ArrayList
	public ArrayList readStringList()
	{
		ArrayList myArrayList = new ArrayList();
		int len = br.ReadInt32();
		for (int i=0; i<len; i++)
		{
			string s = readString();
			myArrayList.Add(s);
		}
		return myArrayList;
	}
	
	// generic List<string>
	public List<string> readGenericStringList()
	{
		List<string> gList = new List<string>();
		int len = br.ReadInt32();
		for (int i=0; i<len; i++)
		{
			string s = readString();
			gList.Add(s);
		}
		return gList;
	}
	
	// DataStringList
	public DataStringList readDataStringList()
	{
		DataStringList gList = new DataStringList();
		int len = br.ReadInt32();
		for (int i=0; i<len; i++)
		{
			string s = readString();
			gList.Add(s);
		}
		return gList;
	}
	
	public Hashtable readStringTable()
	{
		int len = readInt();
		Hashtable ht = new Hashtable();
		for (int i=0; i<len; i++)
		{
			string key = readString();
			string val = readString();
			ht[key] = val;
		}
		return ht;
	}
	
	public Hashtable readPropertyTable()
	{
		int len = readInt();
		Hashtable ht = new Hashtable();
		for (int i=0; i<len; i++)
		{
			string key = readString();
			byte type = readByte();
			// Each entry is a key, a type byte, then a payload for that type; the null marker has
			// no payload.
			if (type == DataTable.TYPE_DATA_STRING_NULL)
			{
				ht[key] = null;
			}
			else if (type == DataTable.TYPE_STRING)
			{
				string val = readString();
				ht[key] = val;
			}
			else if (type == DataTable.TYPE_VECTOR3)
			{
				Vector3 v = readVector3();
				ht[key] = v;
			}
			else if (type == DataTable.TYPE_FLOAT)
			{
				float f = readFloat();
				ht[key] = f;
			}
			else if (type == DataTable.TYPE_INT)
			{
				int n = readInt();				
				ht[key] = n;
			}
			else if (type == DataTable.TYPE_DATA_STRING_LIST)
			{
				DataStringList d = readDataStringList();
				ht[key] = d;
			}
			else
			{
				// An unknown type stores no entry and reads no payload bytes, so writers must use
				// only the codes handled above.
				Debug.Log("unknown type: " + type);
			}
		}
		return ht;
	}
	
	public void readPositionAndRotation(Transform t)
	{
		t.position = readVector3();
		t.rotation = readQuaternion();		
	}
	
	public Vector2 readVector2()
	{
		Vector2 v;
		v.x = readFloat();
		v.y = readFloat();
		return v;
	}
	
	public Vector3 readVector3()
	{
		Vector3 v;
		v.x = readFloat();
		v.y = readFloat();
		v.z = readFloat();
		return v;
	}
	
	public Quaternion readQuaternion()
	{
		Quaternion q;		
		// The stream order is w, x, y, z, unlike the x, y, z, w order of Quaternion's constructor.
		q.w = readFloat();
		q.x = readFloat();
		q.y = readFloat();
		q.z = readFloat();
		return q;		
	}
	
	public Vector3[] readVector3Array()
	{
		int n = readInt();
		Vector3[] a = new Vector3[n];
		for (int i=0; i<n; i++)
		{
			a[i] = readVector3();
		}
		return a;
	}
	
	public Vector2[] readVector2Array()
	{
		int n = readInt();
		Vector2[] a = new Vector2[n];
		for (int i=0; i<n; i++)
		{
			a[i] = readVector2();
		}
		return a;
	}
	
	public float[] readFloatArray()
	{
		int n = readInt();
		float[] a = new float[n];
		for (int i=0; i<n; i++)
		{
			a[i] = readFloat();
		}
		return a;
	}
	
	public int[] readIntArray()
	{
		int n = readInt();
		int[] a = new int[n];
		for (int i=0; i<n; i++)
		{
			a[i] = readInt();
		}
		return a;
	}
	
	public Color readRGB()
	{
		Color c;
		// Each channel is one byte scaled to 0 through 1; bytes 255, 128, 0 give about 1, 0.502,
		// 0, with alpha fixed at 1.
		c.r = readByte()/255.0f;
		c.g = readByte()/255.0f;
		c.b = readByte()/255.0f;
		c.a = 1.0f;
		return c;
	}
}
