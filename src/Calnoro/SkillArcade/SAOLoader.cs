/*
 * When Load is called and SAO.Get() returns null, it creates one copy of prefab at the scene root
 * named "SAOGhost"; otherwise Load does nothing.
 */
using UnityEngine;

namespace Calnoro.SkillArcade
{
    public class SAOLoader : MonoBehaviour
    {
        public GameObject prefab;

        public SAOLoader()
        {

        }

        public void Load()
        {
            if(SAO.Get() == null)
            {
                GameObject saoGhost =  Instantiate(prefab, null, false);
                saoGhost.name = "SAOGhost";
            }
        }
    }
}
