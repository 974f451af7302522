/*
 * Declares mmFunc, four named values numbered zero through three.
 */
using UnityEngine;
using UnityEngine.UI;

public enum mmFunc
{
    order_n,
    order_time,
    query,
    unsubscribe
}
