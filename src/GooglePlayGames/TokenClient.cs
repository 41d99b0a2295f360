/*
 * Internal contract for getting the email, access and ID tokens, directly or by callback, and for
 * setting a rationale string.
 */
using System;
using GooglePlayGames.BasicApi;
namespace GooglePlayGames
{
    internal interface TokenClient
    {
        string GetEmail();

        string GetAccessToken();

        void GetEmail(Action<CommonStatusCodes, string> callback);

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }

}
