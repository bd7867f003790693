/*
 * Base class for pooled objects; each subclass supplies the spawn and unspawn hooks.
 */
using UnityEngine;

public abstract class ReusableObject : MonoBehaviour,IRoeusable
{
    public abstract void OnSpawn();
    public abstract void OnUnSpawn();
}
