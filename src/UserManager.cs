using UnityEngine;

public class UserManager
{
	private static int currentPlayer;

	//Maximum number of slots for saving games
	public const int NUM_SLOTS = 4;
	
	public static void NewGame(string name)
	{

		int emptySlot = FindEmptySlot();
		
		if (emptySlot > 0) 
		{ //Slot is valid, so create a new game in that slot
			PlayerPrefs.SetInt("CurrentPlayer", emptySlot);
			SetString("Player", name);
		}
		else 
		{
			Debug.Log("There is no empty slot.");
		}
	}

	//Find an empty file slot to store a new game

	public static int FindEmptySlot()
	{
		for (int i=1 ; i <= 4 ; i++)
		{
			currentPlayer = i;
			if (!HasKey("Player"))
			{return i;}
		}

		return -1;
	}
	
	//Return the name of the profile associated with a file slot
	public static string[] GetPlayers()
	{

		string[] users = new string[4];
		
		for(int i=1; i <= 4; i++)
		{
			currentPlayer = i;
			if (HasKey("Player"))
			{
				string name = GetString("Player");
				users[i-1] = i+","+name;
				Debug.Log(users[i-1]);
			}
			else
			{
				users[i-1] = string.Empty;
			}
		}
		
		return users;
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	public static bool HasKey(string key)
	{
		string hash = key+currentPlayer;
		return PlayerPrefs.HasKey(hash);
	}

	public static void RemoveCurrentPlayer()
	{
		if(HasKey("Player"))
		{
			DeleteKey("Player");
		}
	}

	public static void DeleteAll()
	{
		Debug.Log("Clearing all data!");
		
		// Reset the number of the current player.
		currentPlayer = 0;
		PlayerPrefs.DeleteAll();
	}

	public static void DeleteKey(string key)
	{
		string hash = key+currentPlayer;
		PlayerPrefs.DeleteKey(hash);
	}

	public static void SetString(string key, string value)
	{
		string hash = key+currentPlayer;
		PlayerPrefs.SetString(hash, value);
	}
	
	public static void SetFloat(string key, float value)
	{
		string hash = key+currentPlayer;
		PlayerPrefs.SetFloat(hash, value);
	}

	public static void SetInt(string key, int value)
	{
		string hash = key+currentPlayer;
		PlayerPrefs.SetInt(hash, value);
	}

	public static void SetCurrentPlayer(int numPlayer)
	{
		currentPlayer = numPlayer;
	}

	public static string GetString(string key)
	{
		string hash = key+currentPlayer;
		return PlayerPrefs.GetString(hash);
	}

	public static int GetInt(string key)
	{
		string hash = key+currentPlayer;
		return PlayerPrefs.GetInt(hash);
	}

	public static float GetFloat(string key)
	{
		string hash = key+currentPlayer;
		return PlayerPrefs.GetFloat(hash);
	}
}
