/*
 * Mini ad enums: ad kind (icon or insert), display style (icon or floating) and link target (app,
 * h5 or scheme).
 */
using VELMENEX.DevKit;
using VELMENEX.DevKit.Game.AD;
using BelviNia;
using BelviNia.Data;
using BelviNia.TJIOS;
using BelviNia.Tools;
using UnityEngine;

namespace BelviNia.TJAndroid.TJMiniAd
{
    public enum ADTYPE
    {
        icon,insert
    }
    public enum SHOWSTYLE
    {
        icon,floating
    }
    public enum URLTYPE
    {
        app,h5,scheme
    }
}
