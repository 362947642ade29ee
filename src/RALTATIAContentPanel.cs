/*
 * Clears every child. DetachChildren is needed because Destroy waits until frame end, and
 * subclasses add new children right after.
 */
using System.Collections.Generic;
using UnityEngine;

public class RALTATIAContentPanel : MonoBehaviour
{
    public virtual void Initialzie(List<Data.Item> items)
    {
        int children = transform.childCount;
        for (int i = children - 1; i >= 0; --i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        transform.DetachChildren();
    }
}
