/*
 * The contract AMBanner relies on: four ad events plus Load, Show and Hide. The Android
 * BannerClient implements it.
 */
using System;
using LorroZa.Api;

namespace LorroZa.Common
{

    public interface IBannerClient
    {
        event EventHandler<EventArgs> OnAdDidLoad;
        event EventHandler<AMFailedEventArgs> OnAdDidFailToLoad;
        event EventHandler<EventArgs> OnAdDidShow;
        event EventHandler<EventArgs> OnAdDidClick;

        void Load();

        void Show();
        void Hide();

    }
}
