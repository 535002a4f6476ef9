/*
 * A two-valued connection outcome, SUCCESS or FAIL, where SUCCESS is the default.
 */
using VELMENEX.DevKit;
using VELMENEX.DevKit.Platform;
using BelviNia;
using UnityEngine;

namespace BelviNia.TJIOS
{
    public enum ConnectResult
    {
        SUCCESS,FAIL
    }
}
