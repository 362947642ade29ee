using System.Collections.Generic;
using UnityEngine;

public class RALTATIAContentGamesPanel : RALTATIAContentPanel
{
    public RALTATIAContentGameItem prefab;

    /// <summary>
    /// Replaces all existing children with one game item per entry.
    /// </summary>
    public override void Initialzie(List<Data.Item> items)
    {
        base.Initialzie(items);

        foreach (Data.Item i in items)
        {
            GameObject g = Instantiate(prefab.gameObject, transform);
            g.GetComponent<RALTATIAContentGameItem>().Initialize(i);
        }
    }
}
