using UnityEngine;
using UnityEngine.UI;
using System;

//Szerver paraméterei, végén printName-et frissíteni kell, ha switcheljük a nyelvet!
[Serializable]
public class Server {
	public string id;                   // Pl. eu, us , azért stringgel mert hibakereséshez könnyebb id=="us" pl. meghívásnál stb...
	public string printName;            //Ez, amit kiderakunk a Server Pickerbe
	public string translateID;          //Ez a nyelvhez köti
	public int ping;                    //Szerver pingje
	public string serverPrefix;         //Link eleje
	public string serverPostfix;        //HozzáFű rész a HTTPS vagy HTTP eldöntése
	public string pingAddress;          //fetchData-hoz
	public bool useWWW = true;
	private bool cfs;
	/// <summary>
	/// Fields not passed in start empty, and useWWW starts true.
	/// </summary>
	public Server( string _id ){
		if( cfs ){
		}
		else{
			id = string.Empty;
			printName = string.Empty;
			translateID = string.Empty;
			useWWW = true;
			cfs = true;
		}
		this.id = _id;
	}
	public Server( string _id , string _printName , int _ping ){
		if( cfs ){
		}
		else{

			id = string.Empty;
			printName = string.Empty;
			translateID = string.Empty;
			useWWW = true;
			cfs = true;
		}
		this.id = _id;
		this.printName = _printName;
		this.ping = _ping;
	}
	
	//Ezzel állítjuk be a nyelvhez kötött nevet
	public virtual void GetTranslation(){
		var appController = UnityEngine.Object.FindObjectOfType( typeof( GalvoDexAppController ) ) as GalvoDexAppController;
		printName = appController.language.GetLanguageItem( translateID );
	}
}
