/*
 * Writes diagnostics to the Unity log: counts of loaded shaders by name, the number of active
 * GameObjects, which objects render a given material, and a per-material report of duplicates and
 * users. Resources.FindObjectsOfTypeAll also returns loaded assets and inactive objects, while
 * FindObjectsOfType returns only active scene objects. The rend, matName and data fields are
 * scratch values that the loops overwrite on each use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FindTypes : MonoBehaviour
{
    private Renderer rend;
    private string matName;
    /// <summary>
    /// Per-material tally: amountRepetions counts loaded materials sharing the name,
    /// amountObjectsUsing counts active renderers using it, and gameObjectsNames lists their names.
    /// Because this is a struct, every update copies it out of the dictionary and writes it back.
    /// </summary>
    public struct MaterialData
    {
        public int amountObjectsUsing;
        public string gameObjectsNames;
        public int amountRepetions;
    }
    MaterialData data;

    public void PrintShaders()
    {
        // Tallies by name; several loaded shaders can share one name, so the first total includes
        // repeats and the dictionary size does not.
        Shader[] shaders = Resources.FindObjectsOfTypeAll(typeof(Shader)) as Shader[];
        Dictionary<string, int> shadersDiff = new Dictionary<string, int>();
        for (int i = 0; i < shaders.Length; i++)
        {
            if (shadersDiff.ContainsKey(shaders[i].name))
            {
                shadersDiff[shaders[i].name] = shadersDiff[shaders[i].name] + 1;
            }
            else
            {
                shadersDiff.Add(shaders[i].name, 1);
            }
        }
        string names = "Total de materiais no jogo (contand repetidos): " + shaders.Length + "\n";
        names += "Total de materiais no jogo sem repeticao: " + shadersDiff.Count + "\n";
        foreach (KeyValuePair<string, int> keyValuePair in shadersDiff)
        {
            names += keyValuePair.Key + ": " + keyValuePair.Value + "\n";
        }
        Debug.Log(names);
    }

    public void PrintGameObjects()
    {
        // FindObjectsOfType skips inactive objects, so this total counts only active ones.
        GameObject[] gameObjects = FindObjectsOfType<GameObject>();
        Debug.Log("Total of ACTIVE game objects: " + gameObjects.Length);
    }

    public void PrintRenderersOfMaterial(string materialName)
    {
        GameObject[] gameObjects = FindObjectsOfType<GameObject>();
        Dictionary<string, int> renderersDiff = new Dictionary<string, int>();

        for (int iObj = 0; iObj < gameObjects.Length; iObj++)
        {
            if(gameObjects[iObj].activeSelf)
            {
                rend = gameObjects[iObj].GetComponent<Renderer>();
                if (rend != null && rend.sharedMaterial != null)
                {
                    // Materials instanced by a renderer carry an " (Instance)" suffix; stripping
                    // it lets them match the asset name passed in.
                    matName = rend.sharedMaterial.name.Replace(" (Instance)", string.Empty);
                    if(matName == materialName) 
                    {
                        // Objects are grouped by the first underscore-separated part of their
                        // name, except "pe" names with at least three parts, which keep the first
                        // three parts joined without underscores; for example, "pe_tree_01_b"
                        // groups as "petree01" and "rock_02" as "rock".
                        string[] objName = gameObjects[iObj].name.Split('_');
                        string name;
                        if(objName[0] == "pe" && objName.Length > 2)
                        {
                            name = objName[0] + objName[1] + objName[2];
                        }
                        else
                        {
                            name = objName[0];
                        }

                        if (renderersDiff.ContainsKey(name))
                        {
                            renderersDiff[name] = renderersDiff[name] + 1;
                        }
                        else
                        {
                            renderersDiff.Add(name, 1);
                        }
                    }
                }
            }
        }
        // An empty dictionary means no active renderer's shared material matched the name.
        if (renderersDiff.Count > 0)
        {
            Debug.Log("Printing objects that use this material and how many times");
            foreach (KeyValuePair<string, int> keyValuePair in renderersDiff)
            {
                Debug.Log(keyValuePair.Key + " " + keyValuePair.Value);
            }
        }
        else
        {
            Debug.Log("No object uses this material");
        }
    }

    public void PrintMaterials()
    {
        Material[] materials = Resources.FindObjectsOfTypeAll(typeof(Material)) as Material[];
        Dictionary<string, MaterialData> materialDiff = new Dictionary<string, MaterialData>();
        int count = 0;

        //Hide Flags
        Dictionary<string, int> hideFlag1 = new Dictionary<string, int>();
        Dictionary<string, int> hideFlag2 = new Dictionary<string, int>();

        for (int i = 0; i < materials.Length; i++)
        {
            //Hide Flags
            if (materials[i].hideFlags == HideFlags.NotEditable ||
                materials[i].hideFlags == HideFlags.HideAndDontSave)
            {
                if (hideFlag1.ContainsKey(materials[i].name))
                {
                    hideFlag1[materials[i].name] = hideFlag1[materials[i].name] + 1;
                }
                else
                {
                    hideFlag1.Add(materials[i].name, 1);
                }
                continue;
            }

            count++;
            if (!materialDiff.ContainsKey(materials[i].name))
            {
                // The first sighting starts at 1; later ones copy the struct out, increment it and
                // store it back.
                data = new MaterialData();
                data.amountRepetions = 1;
                materialDiff.Add(materials[i].name, data);
            }
            else
            {
                data = materialDiff[materials[i].name];
                data.amountRepetions = data.amountRepetions + 1;
                materialDiff[materials[i].name] = data;
            }
        }

        Debug.Log("----------- GAME OBJECTS MATERIALS -----------");
        GameObject[] gameObjects = FindObjectsOfType<GameObject>();
        for (int iObj = 0; iObj < gameObjects.Length; iObj++)
        {
            // Second pass: only names already in materialDiff gain users, so materials skipped for
            // their hide flags never get object counts.
            if (gameObjects[iObj].activeSelf)
            {
                rend = gameObjects[iObj].GetComponent<Renderer>();
                if (rend != null && rend.sharedMaterial != null)
                {
                    matName = rend.sharedMaterial.name.Replace(" (Instance)", string.Empty);
                    if (materialDiff.ContainsKey(matName))
                    {
                        data = materialDiff[matName];
                        data.amountObjectsUsing = data.amountObjectsUsing + 1;
                        // Each name is followed by a comma, so the list ends with one.
                        data.gameObjectsNames = data.gameObjectsNames + gameObjects[iObj].name + ",";
                        materialDiff[matName] = data;
                    }
                }
            }
        }

        foreach (KeyValuePair<string, MaterialData> keyValuePair in materialDiff)
        {
            // Materials that no active object renders are left out of the report.
            if(keyValuePair.Value.amountObjectsUsing > 0)
            {
                Debug.Log("Material " + keyValuePair.Key + " repeated " + keyValuePair.Value.amountRepetions + " in scene materials " + 
                    " with total of " + keyValuePair.Value.amountObjectsUsing + " game objects using it: \n" + keyValuePair.Value.gameObjectsNames);
            }
        }

        Debug.Log("----------- HIDE FLAGS MATERIALS -----------");
        foreach (KeyValuePair<string, int> keyValuePair in hideFlag1)
        {
            Debug.Log("Material " + keyValuePair.Key + " repeated " + keyValuePair.Value);
        }

        Debug.Log("----------- PERSISTENT DATA MATERIALS -----------");
        foreach (KeyValuePair<string, int> keyValuePair in hideFlag2)
        {
            Debug.Log("Material " + keyValuePair.Key + " repeated " + keyValuePair.Value);
        }
    }
}
