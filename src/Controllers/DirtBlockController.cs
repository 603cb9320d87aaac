/*
 * Looks up the Constructable on a parent object when the block starts, and logs an error if none
 * is found.
 */
namespace DirtBlock.Controllers
{
    using System;
    using UnityEngine;

    public class DirtBlockController: MonoBehaviour
    {
        private Constructable construct;
        public GameObject parent;

        void Start()
        {
            // An unset parent falls back to this object itself.
            if (parent == null)
            {
                parent = gameObject;
            }
            construct = parent.GetComponent<Constructable>();
            if (construct == null)
            {
                Console.WriteLine("ERROR: Industrialization: MiningStationController: Parent constructable component not found");
            }
        }
    }
}
