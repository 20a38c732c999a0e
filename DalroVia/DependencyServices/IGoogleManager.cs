/*
 * Google sign-in and sign-out; the Android project registers GoogleManager for it.
 */
using System;
using DalroVia.Models;

namespace DalroVia.DependencyServices
{
    public interface IGoogleManager
    {
        void Login(Action<SocialAuthModel, string> onLoginComplete);
        void Logout();
    }
}
