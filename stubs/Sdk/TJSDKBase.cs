// Stand-in for the platform SDK's base object (TJSDKBase): toasts are logged and kept in Toasts,
// payment answers false (unpaid), rating and quitting only log (no store or platform here).
using System;
using System.Collections.Generic;
using BelviNia.Rate;
using UnityEngine;

namespace VELMENEX.DevKit
{
    public class TJSDKBase
    {
        public static readonly TJSDKBase Instance = new TJSDKBase();

        /// <summary>Every toast shown.</summary>
        public static readonly List<string> Toasts = new List<string>();

        public void ShowToast(string text)
        {
            Toasts.Add(text);
            Debug.Log("Toast: " + text);
        }

        public void Pay(string price, string name, string description, Action<bool> callback)
        {
            Debug.Log("TJSDKBase.Pay " + name + " " + price + ": unpaid");
            if (callback != null)
            {
                callback(false);
            }
        }

        public void AnalyzeEvent(string id)
        {
            TJGsa.Record("AnalyzeEvent", new TJGsa.Param { id = id });
        }

        public void RateGame(RateApp.Channel channel)
        {
            Debug.Log("TJSDKBase.RateGame " + channel);
        }

        public void QuitGame()
        {
            Debug.Log("TJSDKBase.QuitGame");
        }
    }
}
