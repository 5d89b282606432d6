using System;
using System.Collections.Generic;
using UnityEngine;

public class SQLiteManager : MonoBehaviour {

	//Note! I must give my game object a unique name that will not be shared by other objects!
	private static SQLiteManager instance = null;

	private Dictionary<String, SQLiteAsync> dbs = new Dictionary<String, SQLiteAsync>();

	public SQLiteAsync GetSQLiteAsync ( String name )
	{
		// Each name gets one connection, created on first request and reused afterwards; a null
		// name throws.
		if (!dbs.ContainsKey (name)) {
			dbs[name] = new SQLiteAsync();
		}

		return dbs[name];
	}

	public static SQLiteManager Instance{
		get{
			if(instance == null){
				GameObject container = GameObject.Find("SQLiteManager");
				if(container == null) {
					container = new GameObject("SQLiteManager");	
				}
				instance = container.GetComponent<SQLiteManager>();
				if(instance == null){
					instance = container.AddComponent ("SQLiteManager") as SQLiteManager;
				}
			}
			return instance;
		}
	}
	
	private SQLiteManager ()
	{ }
	
	void Start () {
		
		// Keeps this object, and so every cached connection, alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
}
