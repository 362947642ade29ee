/*
 * Rebuilds the link list. The base class clears old children, then one prefab copy is instantiated
 * and initialized per item, in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class RALTATIAContentLinksPanel : RALTATIAContentPanel
{
    public RALTATIAContentLinkItem prefab;

    public override void Initialzie(List<Data.Item> items)
    {
        base.Initialzie(items);

        foreach(Data.Item item in items)
        {
            GameObject itemObject = Instantiate(prefab.gameObject, transform);
            itemObject.GetComponent<RALTATIAContentLinkItem>().Initialize(item);
        }
    }
}
