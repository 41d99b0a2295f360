using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    /// <summary>
    /// interface for client implementation used by PlayGamesPlatform.
    /// This is not intended for public consumption.
    /// </summary>
    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(string playerId, bool reset);

        /// <summary>
        /// The stats arrive through the callback, paired with a status code. apiClientPtr is a
        /// native pointer.
        /// </summary>
        void GetPlayerStats(System.IntPtr apiClientPtr,
                            System.Action<CommonStatusCodes, BasicApi.PlayerStats> callback);

        PlatformConfiguration CreatePlatformConfiguration();
    }
}
