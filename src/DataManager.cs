/*
 * Keeps game state in static fields and stores each section as a delimited string under a name
 * from keys in UserManager. Each Save method updates its fields and writes its string, calling
 * UserManager.Save unless saveNow is false. Load runs the section loaders, which parse the strings
 * back. Formats are "fadigue,hunger,hydration", "id,count/id,count", "scene,XxYxZ,day,dist",
 * "h:m:s" and "name,value/name,value".
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class DataManager {
    /// <summary>
    /// The KEY_ constants below are indexes into this array, so its order must match them.
    /// </summary>
    public static string[] keys = new string[] { "SceneState", "Inventory", "PlayerData", "Weather", "Variables", "CurrentQuest"};

    public const int KEY_SCENE  = 0;

    public const int KEY_INVENTORY  = 1;

    public const int KEY_PLAYER_DATA = 2;

    public const int KEY_WEATHER    = 3;

    public const int KEY_VARIABLES    = 4;

    public const int KEY_CURRENT_QUEST = 5;

    //Data

    //Inventory
    public static Dictionary<int, int> items;

    //Player Position
    public static Vector3 playerPosition;

    //Scene State
    public static string currentScene;
    public static float distWalked;
    public static int day;

    //Player Stats
    public static float fadigue;
    public static float hunger;
    public static float hydration;

    //Weather
    public static int hours;
    public static int minutes;
    public static int seconds;
    
    //Variaveis planejamento
    public static Dictionary<string,string> variablesList;

    #region User Manager Implementation for Data Manager

    /// <summary>
    /// Resets only the variables, leaving all other static state as it is.
    /// </summary>
    public static void Clean(){
        variablesList = new Dictionary<string, string>();
    }
    public static void Load(){
        LoadPlayerData();
        LoadInventory();
        LoadSceneState();
        LoadWeather();
        LoadVariables();
    }

    /// <summary>
    /// With no saved key the previous static values stay. The string needs at least three
    /// comma-separated numbers.
    /// </summary>
    static void LoadPlayerData(){
        if(UserManager.HasKey(keys[KEY_PLAYER_DATA])){
            string str = UserManager.GetString(keys[KEY_PLAYER_DATA]);

            string[] data = str.Split(',');

            fadigue = float.Parse(data[0], CultureInfo.InvariantCulture);

            hunger = float.Parse(data[1], CultureInfo.InvariantCulture);
            
            hydration = float.Parse(data[2], CultureInfo.InvariantCulture);   
        }
    }

    static void LoadInventory(){

        // Recreated on every load, so a missing key gives an empty inventory. A repeated item id
        // makes Add throw.
        items = new Dictionary<int, int>();

        if(UserManager.HasKey(keys[KEY_INVENTORY])){
            string str = UserManager.GetString(keys[KEY_INVENTORY]);

            // SaveInventory writes an empty string for an empty dictionary, and this check reads
            // it back as no items.
            if(str != string.Empty){

                string[] allItems = str.Split('/');

                for(int i = 0; i < allItems.Length; i++){

                    string[] data = allItems[i].Split(',');

                    Debug.Log(data[0] + " " + data[1]);

                    items.Add(int.Parse(data[0]), int.Parse(data[1]));
                }


            }
        }
    }

    /// <summary>
    /// Fields are scene, position, day and distance in that order, so "Farm,1.0x2.5x-3.0,4,120.5"
    /// gives day 4 and position (1, 2.5, -3).
    /// </summary>
    static void LoadSceneState(){
        if(UserManager.HasKey(keys[KEY_SCENE])){
            string str = UserManager.GetString(keys[KEY_SCENE]);

            string[] data = str.Split(',');

            currentScene = data[0];
            
            day = int.Parse(data[2]);

            distWalked = float.Parse(data[3], CultureInfo.InvariantCulture);

            string[] playerPos = data[1].Split('x');

            playerPosition = new Vector3(float.Parse(playerPos[0], CultureInfo.InvariantCulture), float.Parse(playerPos[1], CultureInfo.InvariantCulture), float.Parse(playerPos[2], CultureInfo.InvariantCulture));  
        }
    }

    static void LoadWeather(){
         if(UserManager.HasKey(keys[KEY_WEATHER])){
            string str = UserManager.GetString(keys[KEY_WEATHER]);

            string[] data = str.Split(':');

            hours = int.Parse(data[0]);
            
            minutes = int.Parse(data[1]);

            seconds = int.Parse(data[2]);            
        }
    }

    public static void SavePlayerData(float pHunger, float pHydration, bool saveNow = true){

        hunger = pHunger;
        
        hydration = pHydration;

        // fadigue is not a parameter, so whatever value the static field already holds is written.
        string newString = fadigue.ToString(CultureInfo.InvariantCulture) + "," + hunger.ToString(CultureInfo.InvariantCulture) + "," + hydration.ToString(CultureInfo.InvariantCulture);

        Debug.Log(newString);

        UserManager.SetString(keys[KEY_PLAYER_DATA], newString);

        if(saveNow){
            UserManager.Save();
        }
    }

    public static void SaveInventory(Dictionary<int, int> pItems, bool saveNow = true){
        // Stores the caller's dictionary reference, so later changes the caller makes show up in
        // items.
        items = pItems;

        string dicString = string.Empty;
        // Only the first entry skips the '/' separator, so {3:2, 7:1} becomes "3,2/7,1".
        foreach(KeyValuePair<int, int> val in pItems){
            if(dicString != string.Empty){
                dicString = dicString + '/' + val.Key + ',' + val.Value;
            }else{
                dicString = dicString + val.Key + ',' + val.Value;
            }
        }

        Debug.Log(dicString);

        UserManager.SetString(keys[KEY_INVENTORY], dicString);

        if(saveNow){
            UserManager.Save();
        }

    }

    public static void SaveSceneState(string sceneName, Vector3 playerPos, int days, float dist, bool saveNow = true){
        currentScene = sceneName;

        playerPosition = playerPos;

        day = days;

        distWalked = dist;

        // The saved position is rounded to one decimal, for example 1.26 becomes "1.3", while
        // playerPosition keeps the full value.
        string newString = currentScene + ',' + playerPosition.x.ToString("F1", CultureInfo.InvariantCulture) + 'x'+ playerPosition.y.ToString("F1", CultureInfo.InvariantCulture) + 'x' + playerPosition.z.ToString("F1", CultureInfo.InvariantCulture); 

        newString = newString + ',' + day;

        newString = newString + ',' + distWalked.ToString(CultureInfo.InvariantCulture);

        Debug.Log(newString);

        UserManager.SetString(keys[KEY_SCENE], newString);

        if(saveNow){
            UserManager.Save();
        }


    }
    public static void SaveCurrentQuest(){
    }

    public static void SaveWeather(int pHours, int pMinutes, int pSeconds, bool saveNow = true){
        hours = pHours;

        minutes = pMinutes;

        seconds = pSeconds;
        
        UserManager.SetString(keys[KEY_WEATHER], hours + ":" + minutes + ":" + seconds);

        if(saveNow){
            UserManager.Save();
        }
    }

    /// <summary>
    /// variableValue is ignored. An unknown name is added with an empty value and returns empty, so
    /// the next SaveVariables writes "name,".
    /// </summary>
    public static string GetVariable(string variableName, string variableValue){
        if(variablesList == null){
            CreateVariablesList();
        }

        string result = string.Empty;

        if(variablesList.ContainsKey(variableName)){
            result = variablesList[variableName];
        }else{
            variablesList.Add(variableName, result);
        }

        return result;
    }

    public static void SetVariable(string variableName, string variableValue){
        Debug.Log("SetVariavel" + variableValue);
        if(variablesList == null){
            CreateVariablesList();
        }

        if(variablesList.ContainsKey(variableName)){
            Debug.Log(variableName + " " + variableValue);
            variablesList[variableName] = variableValue;
        }else{
            variablesList.Add(variableName, variableValue);
        }
    }

    /// <summary>
    /// Names and values must not contain ',' or '/', since those characters separate the entries.
    /// </summary>
    public static void SaveVariables(bool saveNow = true){

        if(variablesList == null){
            CreateVariablesList();
        }

        string dicString = string.Empty;
        int i = 0;
        foreach(KeyValuePair<string, string> val in variablesList){
            if(i>0){
                dicString = dicString + '/' + val.Key + ',' + val.Value;
            }else{
                dicString = dicString + val.Key + ',' + val.Value;
            }
            i++;
        }

        Debug.Log("Salvando variaveis " + dicString);

        UserManager.SetString(keys[KEY_VARIABLES], dicString);

        if(saveNow){
            UserManager.Save();
        }
    }

    /// <summary>
    /// With no saved key, variablesList keeps whatever it held before the load.
    /// </summary>
    static void LoadVariables(){

        if(UserManager.HasKey(keys[KEY_VARIABLES])){
            string dicString = UserManager.GetString(keys[KEY_VARIABLES]);

            variablesList = new Dictionary<string, string>();
            
            string[] allItems = dicString.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);

            for(int i = 0; i < allItems.Length; i++){

                string[] data = allItems[i].Split(',');
                
                variablesList.Add(data[0], data[1]);
            }
            
        }
    }

    static void CreateVariablesList(){
        variablesList = new Dictionary<string, string>();
    }

    #endregion
}
