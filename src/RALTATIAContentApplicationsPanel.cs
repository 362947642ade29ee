/*
 * Rebuilds the application list. The base call removes old children, then one prefab copy is
 * instantiated and initialized per item, in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class RALTATIAContentApplicationsPanel : RALTATIAContentPanel
{
    public RALTATIAContentApplicationItem prefab;

    public override void Initialzie(List<Data.Item> items)
    {
        base.Initialzie(items);

        foreach(Data.Item item in items)
        {
            GameObject itemObject = Instantiate(prefab.gameObject, transform);
            itemObject.GetComponent<RALTATIAContentApplicationItem>().Initialize(item);
        }
    }
}
