/*
 * Lists lock kinds: none, money, donate and ad.
 */
using UnityEngine;

public enum LockType {
    NONE,
    MONEY,
    DONATE,
    AD
}
