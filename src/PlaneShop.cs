/*
 * Serializable shop entry for a plane with name, price, stats, lock flag and objects.
 */
using UnityEngine;

[System.Serializable]
public class PlaneShop 
{
    public string Name;
    
    public int Price;

    public PlaneStats Stats;

    public bool Locked;

    public GameObject[] Planes;
}
