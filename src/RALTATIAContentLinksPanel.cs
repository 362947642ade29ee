using System.Collections.Generic;
using UnityEngine;

public class RALTATIAContentLinksPanel : RALTATIAContentPanel
{
    public RALTATIAContentLinkItem prefab;

    /// <summary>
    /// Removes old entries, then adds one link item per entry.
    /// </summary>
    public override void Initialzie(List<Data.Item> items)
    {
        base.Initialzie(items);

        foreach(Data.Item i in items)
        {
            GameObject g = Instantiate(prefab.gameObject, transform);
            g.GetComponent<RALTATIAContentLinkItem>().Initialize(i);
        }
    }
}
