/*
 * Has no members; the arrow only holds a reference to it.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
}
