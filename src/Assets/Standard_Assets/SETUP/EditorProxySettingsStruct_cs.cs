/*
 * Serializable holder for proxy server, user name and password, each starting as an empty string.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EditorProxySettingsStruct {

	public string server;
	public string username;
	public string password;

	public EditorProxySettingsStruct () {
		server = string.Empty;
		username = string.Empty;
		password = string.Empty;
	} // EditorProxySettingsStruct
	
} // EditorProxySettingsStruct
