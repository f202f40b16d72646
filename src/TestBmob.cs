/*
 * On start, routes Bmob SDK logs to Unity's print at error level and queries the "Props" table for
 * rows where isDrop is true; an on-screen button calls the "MyTest" cloud endpoint and prints its
 * reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using cn.bmob.api;
using cn.bmob.io;
using cn.bmob.http;
using cn.bmob.json;
using cn.bmob.response;
using cn.bmob.exception;
using cn.bmob.tools;

public class TestBmob : MonoBehaviour {
	/// <summary>
	/// Static and set only in Start, so TestFun needs some instance's Start to have run first.
	/// </summary>
	static BmobUnity bmobUnity;
	List<PlayerData> PlayerDataList;
	void Start () {		
		BmobDebug.Register (print);
		BmobDebug.level = BmobDebug.Level.ERROR;
		bmobUnity = gameObject.GetComponent<BmobUnity> ();
		BmobQuery query = new BmobQuery ();
		query.WhereEqualTo ("isDrop", true);
		bmobUnity.Find<PropsServerData> ("Props", query, (QueryCallbackData<PropsServerData> resp, BmobException exception) => {
			if (exception != null)
				return;
			List<PropsServerData> results = resp.results;
			foreach (var props in results) {
			}
		});
	}

	public static void TestFun(){
		bmobUnity.Endpoint<Hashtable> ("MyTest",
			(EndPointCallbackData<Hashtable> resp, BmobException exception) => {
				if (exception != null) {
					print("调用失败, 失败原因为： " + exception.Message );
					return;
				}
				print("返回对象为： " + resp);
			});
	}
	void OnGUI(){
		// GUI.Button returns true only in the frame it is clicked.
		if (GUI.Button(new Rect(0,0,100,100),"云逻辑")) {
			TestFun();
		}
	}
}
