/*
 * Enumerates advertising kinds, with default values zero through four in declaration order.
 */
using UnityEngine;

public enum AdvertisingType
{
    Untitle,
    Banner,
    Image,
    Vidio,
    Share,
}
