// Stand-in for the ByteDance (Pangle) ad SDK (ByteDance.Union): no ad service is reached. Loading
// an ad calls the load callback at once; showing one prints its code id and plays it to its end.
using UnityEngine;

namespace ByteDance.Union
{
    public enum AdOrientation { Vertical }

    public static class SDK
    {
        public static void RequestPermissionIfNecessary() { }
        public static AdNative CreateAdNative() => new AdNative();
    }

    public class AdSlot
    {
        internal string codeId;

        public class Builder
        {
            readonly AdSlot slot = new AdSlot();
            public Builder SetCodeId(string codeId) { slot.codeId = codeId; return this; }
            public Builder SetImageAcceptedSize(int width, int height) => this;
            public Builder SetSupportDeepLink(bool support) => this;
            public Builder SetOrientation(AdOrientation orientation) => this;
            public AdSlot Build() => slot;
        }
    }

    public class AdNative
    {
        public void LoadFullScreenVideoAd(AdSlot adSlot, IFullScreenVideoAdListener listener) =>
            listener.OnFullScreenVideoAdLoad(new FullScreenVideoAd { codeId = adSlot.codeId });

        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener) =>
            listener.OnRewardVideoAdLoad(new RewardVideoAd { codeId = adSlot.codeId });
    }

    public interface IFullScreenVideoAdListener
    {
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
    }

    public interface IRewardVideoAdListener
    {
        void OnRewardVideoAdLoad(RewardVideoAd ad);
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnVideoComplete();
        void OnAdClose();
    }

    public class FullScreenVideoAd
    {
        internal string codeId;
        public void ShowFullScreenVideoAd() => Host.Print("ad " + codeId);
    }

    public class RewardVideoAd
    {
        internal string codeId;
        IRewardAdInteractionListener listener;

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) => this.listener = listener;

        public void ShowRewardVideoAd()
        {
            Host.Print("ad " + codeId);
            // In this stub, all three callbacks run at once, in order, inside this call. In the
            // real SDK they arrive later, as the ad is shown, finishes and is closed.
            listener?.OnAdShow();
            listener?.OnVideoComplete();
            listener?.OnAdClose();
        }
    }

    public class ExpressFullScreenVideoAd { }
    public class ExpressRewardVideoAd { }
}
