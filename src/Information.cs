/*
 * Wraps the OUYA game-data store. One key collects important user messages, and getGameData and
 * putGameData pass any key straight through.
 */
using UnityEngine;

public class Information {
	
	/// <summary>
	/// Appends the message to what is already stored, separated by five spaces, and also logs it.
	/// ClearImportant resets the value to empty.
	/// </summary>
	public static void SaveImportant(string str){
		string importantMessages = OuyaSDK.getGameData("ImportantUserMessage");
		OuyaSDK.putGameData("ImportantUserMessage", importantMessages + "     " + str);
		Debug.Log(str);
	}
	
	public static void ClearImportant(){
		OuyaSDK.putGameData("ImportantUserMessage", string.Empty);
	}
	
	public static string GetImportant(){
		string importantMessages = OuyaSDK.getGameData("ImportantUserMessage");
		return importantMessages;
	}
	
	public static string getGameData(string id){
		return OuyaSDK.getGameData(id);
	}
	
	public static void putGameData(string id, string data){
		OuyaSDK.putGameData(id, data);
	}
}
