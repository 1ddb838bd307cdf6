using UnityEngine;

public class CacuaCounter : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		SteamArida.AddCacuaNumber();
	}
}
