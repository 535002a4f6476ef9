/*
 * Interstitial ad client contract: CreateInterstitialAd binds a placement id, LoadAd requests an
 * ad, IsReady reports whether one can be shown, and Show displays it. Events report receipt and
 * load results, then display failure, will-display, displayed, dismissed, interaction, leaving the
 * app and reward completion.
 */
using UnityEngine;
using System;
using InMobiAds.Api;

namespace InMobiAds.Common
{
    internal interface IInterstitialClient
    {
        // For Handling Request
        event EventHandler<EventArgs> OnAdReceived;
        event EventHandler<EventArgs> OnAdLoadSucceeded;
        event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;

        //For handling Ad
        event EventHandler<EventArgs> OnAdDisplayFailed;
        event EventHandler<EventArgs> OnAdWillDisplay;
        event EventHandler<EventArgs> OnAdDisplayed;
        event EventHandler<EventArgs> OnAdDismissed;
        event EventHandler<AdInteractionEventArgs> OnAdInteraction;
        event EventHandler<EventArgs> OnUserLeftApplication;
        event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;

        void CreateInterstitialAd(string placementId);
        void LoadAd();
        bool IsReady();
        void Show();
        void SetKeywords(string keywords);
    }
}
