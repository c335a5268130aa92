/*
 * Declares an empty class that holds no state and does no work.
 */
using UnityEngine;
public class VehiclesFromXml
{

}
