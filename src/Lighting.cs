using System;

public class Lighting
{
    // The lighting state kept in the save (GameData.lightingData).
    [Serializable]
    public class LightingData
    {
    }
}
