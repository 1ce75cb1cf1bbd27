/*
 * Enumerates three SDK modes, with default values zero, one and two.
 */
using UnityEngine;

public enum SDKType
{
    NORMAL,
    DEMO,
    AD,
}
