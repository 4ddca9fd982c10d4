/*
 * Marker attribute for serialized fields that holds no data of its own.
 */
using UnityEngine;
public class ReadOnlyAttribute : PropertyAttribute
{

}
