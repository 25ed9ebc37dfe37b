/*
 * Keeps a list of UI entries copied from the module prefab under the shared instance, each tagged
 * with an id from a static counter. Entries are removed by id but recoloured by list position,
 * white for usable and grey for not.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Usable_UI : MonoBehaviour
{
    [SerializeField] GameObject module;
    private List<Component_Collectible> UIList = new List<Component_Collectible>();

    public static Usable_UI instance;
    private static int id = 0;

    private void Awake()
    {
        // A second UI, loaded with a second player, goes with it and leaves the kept one in place.
        if (instance == null) instance = this;
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Returns the new entry's id, and the first entry in an empty list is turned white at once.
    /// Example: with id at 3, the entry is tagged 3, id becomes 4 and 3 is returned.
    /// </summary>
    public int AddModule(string _name)
    {
        GameObject copy = Instantiate(instance.module, instance.transform);
        copy.GetComponentInChildren<Text>().text = _name;
        Component_Collectible UIModule = new Component_Collectible(copy, id);
        id++;

        UIList.Add(UIModule);

        if (UIList.Count == 1)
        {
            UIList[0].GetGameObject().GetComponent<Image>().color = Color.white;
        }

        return id-1;
    }

    public void RemoveModuleByID(int _id)
    {
        for (int i = 0; i < UIList.Count; i++)
        {
            if (UIList[i].GetID() == _id)
            {
                Destroy(UIList[i].GetGameObject());
                UIList.Remove(UIList[i]);
                break;
            }
        }       
    }

    public void IsUsable(int _index)
    {
        UIList[_index].GetGameObject().GetComponent<Image>().color = Color.white;
    }

    public void NotUsable(int _index)
    {
        UIList[_index].GetGameObject().GetComponent<Image>().color = Color.grey;
    }
}
