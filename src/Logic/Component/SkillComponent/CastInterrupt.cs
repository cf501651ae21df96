/*
 * Integer code constant for one kind of cast interruption.
 */
using UnityEngine;



public class CastInterrupt
{
    public const int Spasticity = 1;

}
