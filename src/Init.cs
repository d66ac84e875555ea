/*
 * Builds the marble catalogue and the ownership state at startup. Start marks marbles 0 to 6 as
 * owned, or reads own.db instead when it exists, with one line per marble. cargaItemsFile then
 * loads every GameObject resource, ranks each one by a fixed name list, adds it to the first
 * InvDatabase and puts the owned ones into Global.stor. grabaOwned writes the flags back in the
 * same order and recounts totalOwned, and cambiaSonido flips the sound flag and saves it through
 * buypowerups.
 */
using UnityEngine;
using System.IO;

public class Init : MonoBehaviour {
	
	public UIAtlas atlasInspector;
	public static UIAtlas atlas;
	public static InvDatabase[] database;
	private static UIAtlas[] atlasiconos;

	public static bool[] owned;
	/// <summary>
	/// orden maps a resource index to the marble's position in the name list, or to -1 when the
	/// name is missing from the list.
	/// </summary>
	public static int[] orden=new int[101];
	public static int totalOwned;
	
	public static bool sonido;
	
	public static bool venta=true;
	
	// Use this for initialization
	void Start () 
	{
		atlas=atlasInspector;
		totalOwned=0;
		
		// With no save file, seven marbles start owned, marbles 0 to 6, so totalOwned is 7.
		owned=new bool[101];
		for(int i=0;i<=100;i++)
		{
			if(i<=6)
			{
				owned[i]=true;
				totalOwned++;				
			}
			else
			{
				owned[i]=false;
			}
		}
		
		string _filePath=Application.persistentDataPath + "/own.db";
		// The marbles won in earlier matches, as grabaOwned saved them.
		if(File.Exists(_filePath))
		{
			// The file needs at least 101 lines, because a shorter file throws on indexing. Any
			// line other than "1" counts as not owned.
			string[] lineas=File.ReadAllLines(_filePath);
			totalOwned=0;
			for(int i=0;i<=100;i++)
			{
				owned[i]=lineas[i]=="1";
				if(owned[i])
				{
					totalOwned++;
				}
			}
		}
		// Runs after owned is final, because only owned marbles are put into the storage.
		cargaItemsFile();
		
		// A line outside 1 to 7 only creates the settings file with its defaults when it is missing.
		buypowerups.writeData(0,0);
		
		// 0 turns the sound off; any other value turns it on.
		int tt=buypowerups.readSonidoData();
		
		if(tt==0)
		{
			sonido=false;			
		}
		else
		{
			sonido=true;			
		}
	}
	
	public static void cambiaSonido()
	{
		int so=0;
		if(sonido)
		{
			sonido=false;
			so=0;
		}
		else
		{
			sonido=true;
			so=1;
		}
		// Stores the new flag in slot 6 of the settings file, 1 for on and 0 for off.
		buypowerups.writeData(6,so);
	}	
	
	public static void grabaOwned()
	{
		string _filePath=Application.persistentDataPath + "/own.db";
		// CreateText replaces the whole file. Lines follow index order 0 to 100, the same order
		// Start reads them in.
		StreamWriter _writer=File.CreateText(_filePath);
		totalOwned=0;
		for(int i=0;i<=100;i++)
		{		
			if(owned[i]==true)
			{
				_writer.WriteLine("1");
				totalOwned++;
			}
			else
			{
				_writer.WriteLine("0");
			}
		}
		
		_writer.Close();
	}
	
	
	public void cargaItemsFile()
	{
		// Every item goes into database[0]; recargaItemsFile relies on the database set here.
		database = FindSceneObjectsOfType(typeof(InvDatabase)) as InvDatabase[];
		
		
		// Index i of the loaded objects serves as both the owned index and the storage slot, so
		// the load order decides which saved flag belongs to which marble. At least 101 objects
		// are needed.
		Object[] objetos=Resources.LoadAll("",typeof(GameObject));
		
		database[0].iconAtlas=atlas;
				
		// A name's position in this list becomes its rank, and the rank picks the icon. For
		// example, a resource named Glass is at position 6, so its icon is iconmarble006. The
		// inner loop reads 101 entries.
		string[] ordentexto=("Marblef9,Marblef16,Marblef11,Marblef8,Marblef0,Marblef13,Glass,Marble50,Marble101,Marble102,Marble100,Marble107,Marble109,Marble90,Marble86,Marble117,Marble118,Marblef2,Marble56,Marblef3,Marble140,Marblef6,Marble62,Marblef7,Marble153,Marblef5,Marble159,Marblef17,Marble161,Marblef14,Marble22,Marblef18,Marble105,Monolyth,Marble54,Marble127,Marble6,Marble75,Marble15,Marble64,Marble66,Marble61,Marble79,Marble116,Marble89,Marble9,Marble115,Marble92,Marble93,Marble95,Marble97,Marblebox8,Marblebox9,Marblebox0,Marblebox1,Marblebox10,Marblebox11,Marblebox12,Marblebox13,Marblebox14,Marblebox15,Marblebox16,Marblebox17,Marblebox18,Marblebox19,Marblebox2,Marblebox20,Marblebox21,Marblebox22,Marble99,Marblebox5,Marblebox25,Marblebox26,Marblebox27,Marblebox3,Marble98,Marblebox6,Marblebox24,Marblebox4,Marblebox23,Marblebox7,Marble37,Marblef1,Marble2,Marblef12,BeachBall,Drone,Ebano,Eye,Marble138,Giraffe,Marble142,Marble160,Marble152,Marble157,Marble121,Ball8,Marble53,Oxido,Tiger,Soccer").Split(","[0]);
		
		
		
		
		for(int i=0;i<=100;i++)
		{
			
			
			// A name missing from the list keeps -1, which gives item id -1 and the icon name
			// iconmarble-001.
			int inicio=-1;
			for(int j=0;j<=100;j++)
			{
				if(ordentexto[j]==objetos[i].name)
				{
					inicio=j;
					break;
				}
			}
			
			orden[i]=inicio;
			
			InvBaseItem item=new InvBaseItem();
			item.name=objetos[i].name;
			item.description=objetos[i].name;
			item.attachment=objetos[i] as GameObject;
			item.iconAtlas=atlas;
			item.slot=InvBaseItem.Slot.Normal;
			item.iconName="iconmarble"+inicio.ToString("000"); 
			
			database[0].items.Add(item);
			InvGameItem theItem=new InvGameItem(inicio,item);
			
			if(owned[i])
			{
				// The slot in Global.stor follows the resource index, not the rank; slots of
				// unowned marbles are left as they were.
				Global.stor.Replace(i,theItem);	
				Debug.Log(theItem.name);
			}
		}
		
		
		UIStorageSlot[] lista=Global.stor.GetComponentsInChildren<UIStorageSlot>();
		
		foreach(UIStorageSlot item in lista)
		{ 
			// After filling, every slot icon is scaled to 110 by 110.
			item.icon.transform.localScale=new Vector3(110,110,1); 
		}
	}
	
	/// <summary>
	/// Repeats the item build without looking up the databases, so cargaItemsFile must have run
	/// first to set database. Each call adds another 101 items to database[0].
	/// </summary>
	public static void recargaItemsFile()
	{
		Object[] objetos=Resources.LoadAll("",typeof(GameObject));		
				string[] ordentexto=("Marblef9,Marblef16,Marblef11,Marblef8,Marblef0,Marblef13,Glass,Marble50,Marble101,Marble102,Marble100,Marble107,Marble109,Marble90,Marble86,Marble117,Marble118,Marblef2,Marble56,Marblef3,Marble140,Marblef6,Marble62,Marblef7,Marble153,Marblef5,Marble159,Marblef17,Marble161,Marblef14,Marble22,Marblef18,Marble105,Monolyth,Marble54,Marble127,Marble6,Marble75,Marble15,Marble64,Marble66,Marble61,Marble79,Marble116,Marble89,Marble9,Marble115,Marble92,Marble93,Marble95,Marble97,Marblebox8,Marblebox9,Marblebox0,Marblebox1,Marblebox10,Marblebox11,Marblebox12,Marblebox13,Marblebox14,Marblebox15,Marblebox16,Marblebox17,Marblebox18,Marblebox19,Marblebox2,Marblebox20,Marblebox21,Marblebox22,Marble99,Marblebox5,Marblebox25,Marblebox26,Marblebox27,Marblebox3,Marble98,Marblebox6,Marblebox24,Marblebox4,Marblebox23,Marblebox7,Marble37,Marblef1,Marble2,Marblef12,BeachBall,Drone,Ebano,Eye,Marble138,Giraffe,Marble142,Marble160,Marble152,Marble157,Marble121,Ball8,Marble53,Oxido,Tiger,Soccer").Split(","[0]);
		
		for(int i=0;i<=100;i++)
		{
			
			
			int inicio=-1;
			for(int j=0;j<=100;j++)
			{
				if(ordentexto[j]==objetos[i].name)
				{
					inicio=j;
					break;
				}
			}
			
			orden[i]=inicio;
			
			InvBaseItem item=new InvBaseItem();
			item.name=objetos[i].name;
			item.description=objetos[i].name;
			item.attachment=objetos[i] as GameObject;
			item.iconAtlas=atlas;
			item.slot=InvBaseItem.Slot.Normal;
			item.iconName="iconmarble"+inicio.ToString("000"); 
			
			database[0].items.Add(item);
			InvGameItem theItem=new InvGameItem(inicio,item);
			
			if(owned[i])
			{
				Global.stor.Replace(i,theItem);	
			}
		}
		
		UIStorageSlot[] lista=Global.stor.GetComponentsInChildren<UIStorageSlot>();
		
		foreach(UIStorageSlot item in lista)
		{ 
			item.icon.transform.localScale=new Vector3(110,110,1); 
		}
	}
}
