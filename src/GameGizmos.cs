/*
 * Empty component that is flagged to run in edit mode and adds no behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameGizmos : MonoBehaviour
{

}
