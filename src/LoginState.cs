/*
 * Runs the login screen as a game state. Start copies the configured server list, marks each
 * server valid and starts looping login music; the first Update hands the list to the login UI and
 * marks any server whose valid flag is off as under repair.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

class ServerData {
	public SERVER_STATE state;
	public Socket conn;
	public bool valid;

	public string ip = "127.0.0.1";
	public string port = "5000";

	public string name = string.Empty;
	public string serverId = string.Empty;
};

class LoginState : GameState
{
	List<ServerData> serverList;

	float time = Single.MinValue;

	public override void Start()
	{
		this.serverList = new List<ServerData>();
		foreach (ServerData sd in RunParam.GetInstance().serverList) {
			this.serverList.Add(sd);
		}

		foreach (ServerData sd in this.serverList) {
			sd.valid = true;
		}
		this.time = Single.MinValue;

		// Without the music resource, Start returns before preloading the UI; Update preloads
		// again anyway.
		Res res = ResMngr.GetInstance().LoadSync("audio", "Audio/music/LoginBGM");
		if (res == null)
		{
			return;
		}
		AudioClip clip = res.GetObject() as AudioClip;

		AudioSource source = Camera.main.GetComponent<AudioSource>();
		if (source != null && !RunParam.GetInstance().MusicMute)
		{
			source.clip = clip;
			source.loop = true;
			source.volume = RunParam.GetInstance().musicVolume;
			source.Play();
		}

		SUIMngr.GetInstance().Preload();
		GlobalMngr.GetInstance().PrintGlobalSetting();
	}

	public override void Update()
	{
		// time starts at the smallest float so the first Update passes, then is set to the largest
		// float, so the body runs once per Start.
		if (this.time > Time.time) {
			return;
		}
		this.time = Single.MaxValue;

		// 维护状态另外处理
		foreach (ServerData sd in this.serverList) {
			if (!sd.valid) {
				sd.state = SERVER_STATE.SERVER_STATE_REPAIR;
			}
		}

		SUIMngr.GetInstance().Preload();
		SUIMngr.GetInstance().HideAllSUI();

		Game.GetInstance().uiLogin.ShowSelf();
		Game.GetInstance().uiLogin.OnLoginStart(this.serverList);

		Game.GetInstance().uiUpdate.Unload();
	}

	public override void End()
	{
		this.serverList.Clear();
		this.serverList = null;
		Game.GetInstance().uiLogin.HideSelf();
	}

	/// <summary>
	/// Completes an asynchronous connect and closes the socket. A failed connect throws in
	/// EndConnect, is caught, and leaves valid unchanged.
	/// </summary>
	private static void ConnCallback(IAsyncResult ar)
	{
		ServerData sd = (ServerData)ar.AsyncState;
		try {
			sd.conn.EndConnect(ar);
			sd.conn.Close();
			sd.valid = true;
		}
		catch (Exception) {}
	}
}
