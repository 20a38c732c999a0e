/*
 * Facebook sign-in and sign-out; the Android project registers FacebookManager for it.
 */
using System;
using DalroVia.Models;

namespace DalroVia.DependencyServices
{
    public interface IFacebookManager
    {
        void Login(Action<SocialAuthModel, string> onLoginComplete);
        void Logout();
    }
}
