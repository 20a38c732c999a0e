/*
 * Drives a login and registration popup. Bound properties hold the form input and per-field error
 * flags, and commands send taps to the handlers. The login and register handlers validate their
 * fields, then call the synchronous user service inside Task.Run. They store the returned profile,
 * raise LoginSuccess with the outcome and close the popup. Google and Facebook sign-in pass
 * OnLoginComplete to a platform service, which finds the user by email or registers one when none
 * exists. IsLoading brackets each operation, and IsLogin selects the form mode, from which
 * IsRegister and PopupName are derived.
 */
using System;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using DalroVia.Services;
using DalroVia.DependencyServices;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using DalroVia.Models;
using DalroVia.Utlity;

namespace DalroVia.ViewModels
{
   public class LoginViewModel:ViewModelBase
    {
        /// <summary>
        /// Starts true, so the popup opens in login mode; SignUp_Clicked is the only code that
        /// flips it.
        /// </summary>
        private bool isLogin = true;
        private bool _IsLoginError = false;
        private bool _IsLoading = false;
        private bool _IsNameError = false;
        private bool _IsEmailError = false;
        private bool _IsPasswordError = false;
        private bool _IsMobileError = false;
        private bool _IsFindUsError = false;
        /// <summary>
        /// LEmail and LPassword belong to the login form alone; the register form binds to the
        /// separate name, email, password, mobile and find-us fields below.
        /// </summary>
        private string _LEmail;
        private string _LPassword;
        private string name;
        private string _emailId;
        private string _password;
        private string _mobileno;
        private string _howdidyoufindus;
        /// <summary>
        /// Message texts for the register form, each paired with an Is...Error flag; Clear resets
        /// only the flags, so a text keeps its last value until a check writes it again.
        /// </summary>
        private string _MobileError;
        private string _PasswordError;
        private string _EmailError;
        private string _FindUsError;

        /// <summary>
        /// A single instance serves every call, and each of its calls runs inside Task.Run, so the
        /// blocking requests stay off the UI thread.
        /// </summary>
        private UserService userService = new UserService();

        /// <summary>
        /// Resolved once in the constructor and used for every error alert in the class.
        /// </summary>
        private readonly IMessageService _messageService;

        public event EventHandler<bool> LoginSuccess;
        public Page CurrentPage { get; set; }
        public LoginViewModel(Page page,EventHandler<bool> func)
        {
            // The page is stored as given, while navigation below goes through
            // App.Current.MainPage instead.
            CurrentPage = page;
            _messageService = DependencyService.Get<IMessageService>();

            // Only these three commands are built once; the expression-bodied command properties
            // below return a new Command on every read.
            SignUp_ClickedCommand = new Command(SignUp_Clicked);
            Login_ClickCommand= new Command(Login_Click);
            CloseClickedCommand = new Command(Close_Click);
            // The caller's handler receives true when the service returns a profile and false when
            // login or register returns null.
            LoginSuccess += func;
        }

        public bool IsLogin
        {
            get { return isLogin; }
            // Raises notifications for IsRegister and PopupName as well, because their getters
            // read IsLogin and have no setters of their own to announce a change.
            set
            {
                isLogin = value;
                OnPropertyChanged("IsLogin");
                OnPropertyChanged("IsRegister");
                OnPropertyChanged("PopupName");
            }
        }

        public bool IsRegister
        {
            get { return !IsLogin; }
        }


        public string LEmail
        {
            get { return _LEmail; }
            set
            {
                _LEmail = value;
                OnPropertyChanged("LEmail");
            }
        }
        public string LPassword
        {
            get { return _LPassword; }
            set
            {
                _LPassword = value;
                OnPropertyChanged("LPassword");
            }
        }
        public bool IsLoginError
        {
            get { return _IsLoginError; }
            set
            {
                _IsLoginError = value;
                OnPropertyChanged("IsLoginError");
            }
        }
        public bool IsLoading
        {
            get { return _IsLoading; }
            // Also notifies IsLoginBusy, its negation: while a request runs IsLoading is true and
            // IsLoginBusy is false.
            set
            {
                _IsLoading = value;
                OnPropertyChanged("IsLoading");
                OnPropertyChanged("IsLoginBusy");
            }
        }

        public bool IsLoginBusy
        {
            get { return !IsLoading; }
        }

        /// <summary>
        /// Heading text for the current mode; it changes only through the notification raised by
        /// the IsLogin setter.
        /// </summary>
        public string PopupName
        {
            get
            {
                if(!IsLogin)
                {
                    return "Register Here";
                }
                return "Login Here";
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public string EmailId
        {
            get { return _emailId; }
            set
            {
                _emailId = value;
                OnPropertyChanged("EmailId");
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        public string MobileNo
        {
            get { return _mobileno; }
            set
            {
                _mobileno = value;
                OnPropertyChanged("MobileNo");
            }
        }
        public string Howdidyoufindus
        {
            get { return _howdidyoufindus; }
            set
            {
                _howdidyoufindus = value;
                OnPropertyChanged("Howdidyoufindus");
            }
        }

        public bool IsNameError
        {
            get
            {
                return _IsNameError;
            }
            set
            {
                _IsNameError = value;
                OnPropertyChanged("IsNameError");
            }
        }

        public bool IsEmailError
        {
            get
            {
                return _IsEmailError;
            }
            set
            {
                _IsEmailError = value;
                OnPropertyChanged("IsEmailError");
            }
        }

        public bool IsMobileError
        {
            get
            {
                return _IsMobileError;
            }
            set
            {
                _IsMobileError = value;
                OnPropertyChanged("IsMobileError");
            }
        }

        public bool IsPasswordError
        {
            get
            {
                return _IsPasswordError;
            }
            set
            {
                _IsPasswordError = value;
                OnPropertyChanged("IsPasswordError");
            }
        }

        public bool IsFindUsError
        {
            get
            {
                return _IsFindUsError;
            }
            set
            {
                _IsFindUsError = value;
                OnPropertyChanged("IsFindUsError");
            }
        }


        public string MobileError
        {
            get
            {
                return _MobileError;
            }
            set
            {
                _MobileError = value;
                OnPropertyChanged("MobileError");
            }
        }

        public string PasswordError
        {
            get
            {
                return _PasswordError;
            }
            set
            {
                _PasswordError = value;
                OnPropertyChanged("PasswordError");
            }
        }
        public string EmailError
        {
            get
            {
                return _EmailError;
            }
            set
            {
                _EmailError = value;
                OnPropertyChanged("EmailError");
            }
        }

        public string FindUsError
        {
            get
            {
                return _FindUsError;
            }
            set
            {
                _FindUsError = value;
                OnPropertyChanged("FindUsError");
            }
        }

        public ICommand SignUp_ClickedCommand { get; }
        public ICommand Login_ClickCommand { get; }
        public ICommand CloseClickedCommand { get; }
        /// <summary>
        /// Each read creates a fresh Command instance, unlike the get-only properties set in the
        /// constructor.
        /// </summary>
        public ICommand AgreeTerms_ClickedCommand => new Command(AgreeTerms_Clicked);
        public ICommand Register_ClickedCommand => new Command(Register_Clicked);

        public ICommand Google_ClickedCommand => new Command(Google_Clicked);
        public ICommand Facebook_ClickedCommand => new Command(Facebook_Clicked);

        void AgreeTerms_Clicked(object obj)
        {
            Device.OpenUri(new Uri(@"https://www.course-site.example/pdf/PrivacyAgreement.pdf"));
        }

        void SignUp_Clicked(object obj)
        {
            // Switches between the two forms without clearing input or error flags on either form.
            IsLogin = !IsLogin;
        }

        /// <summary>
        /// ApplicationException messages are shown to the user; any other exception gets a general
        /// error alert. The popup closes only on success. When authentication returns
        /// null, LoginSuccess is raised with false and the form stays open.
        /// </summary>
        async void Login_Click()
        {
            try
            {
                // An empty email or password sets IsLoginError and skips the service call; the
                // finally block still resets IsLoading.
                if (IsLoginValid())
                {
                    IsLoading = true;
                    UserProfile user = null;
                    // The lambda writes into the captured local, and the await ensures that user
                    // is read only after AuthenticateUser has returned.
                    await Task.Run(() =>
                    {
                        user = userService.AuthenticateUser(LEmail, LPassword);
                    });

                    if (user != null)
                    {
                        // Order is save, raise LoginSuccess, then pop, so the event handler runs
                        // while the popup is still on the navigation stack.
                        Helper.UserPersistDBService.Save(user);
                        OnLoginSuccess(true);
                        await App.Current.MainPage.Navigation.PopPopupAsync();
                    }
                    else
                    {
                        OnLoginSuccess(false);
                    }
                }
            }
            catch (ApplicationException ex)
            {
                // This catch must precede the general one, because C# requires the more specific
                // exception type first; the exception message is shown to the user as is.
                await _messageService.ShowAlertAsync("", ex.Message, "ok");
            }
            catch (Exception ex)
            {
                // Any other failure gets a generic alert, and its message and stack trace are
                // written to the error log.
                await _messageService.ShowAlertAsync("", "Error occured,please try again", "Cancel");
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
            finally
            {
                // Runs on every path: after validation failure, a null user, success or an
                // exception.
                IsLoading = false;
            }
        }
        bool IsLoginValid()
        {
            // Both checks always run, and the single IsLoginError flag covers both fields.
            // Example: an empty email with a filled password gives valid false and IsLoginError
            // true.
            bool valid = true;
            // Reset first so that an error from an earlier attempt does not remain once both
            // fields are filled.
            IsLoginError = false;

            if (string.IsNullOrEmpty(LEmail))
            {
                valid = false;
                IsLoginError = true;
            }
            if (string.IsNullOrEmpty(LPassword))
            {
                valid = false;
                IsLoginError = true;
            }

            return valid;
        }

        void Close_Click(object obj)
        {
            // The popup task is not awaited, so the command returns before the popup has been
            // removed.
            App.Current.MainPage.Navigation.PopPopupAsync();
        }



        async void Register_Clicked(object obj)
        {
            // IsLoading and Clear run before the try block; the finally block below still resets
            // IsLoading on every path inside it.
            IsLoading = true;
            Clear();
            try
            {
                // Every field error is reported at once, because IsRegisterValid does not stop at
                // the first failure.
                if (IsRegisterValid())
                {
                    bool isEmail = false;
                    await Task.Run(() =>
                    {
                        isEmail = userService.IsEmailExist(EmailId);
                    });

                    // A taken email sets the error and returns before any Post; the finally block
                    // still clears IsLoading.
                    if(isEmail)
                    {
                        EmailError = "EmailAddress is already exist";
                        IsEmailError = true;

                        return;
                    }

                    UserProfile user = null;
                    await Task.Run(() =>
                    {
                        // Reads the backing field name directly, which holds the same value as
                        // Name.
                        user = userService.Post(new UserProfile
                        {
                            UserName = name,
                            EmailId = EmailId,
                            ContactNumber = MobileNo,
                            Howdidyoufindus = Howdidyoufindus,
                            IsActive = true,
                            Password = Password,
                        });
                    });

                    if (user != null)
                    {
                        // Both the in-memory Helper.UserProfile and the stored copy are set before
                        // the event is raised and the popup closed.
                        Helper.UserProfile = user;
                        Helper.UserPersistDBService.Save(user);
                        OnLoginSuccess(true);
                        await App.Current.MainPage.Navigation.PopPopupAsync();
                    }
                    else
                    {
                        OnLoginSuccess(false);
                    }
                }
            }
            catch (Exception ex)
            {
                await _messageService.ShowAlertAsync("", "Error occured,please try again", "Cancel");
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
            finally
            {
                IsLoading = false;
            }
        }

        bool IsRegisterValid()
        {
            // Checks only set flags to true and never back to false, so this method relies on
            // Clear having run before it.
            bool valid = true;

            // Name has no message text; only its flag is raised.
            if (string.IsNullOrEmpty(Name))
            {
                IsNameError = true;
                valid = false;
            }

            if (string.IsNullOrEmpty(EmailId))
            {
                EmailError = "Email address is required";
                IsEmailError = true;
                valid = false;
            }
            else if (!Regex.IsMatch(EmailId, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
            {
                valid = false;
                EmailError = "Please provide valid email address";
                IsEmailError = true;
            }

            if (string.IsNullOrEmpty(Password))
            {
                valid = false;
                PasswordError = "Password is required";
                IsPasswordError = true;
            }
            else
            {
                // ValidatePassword writes its own PasswordError text, so only the flag is set
                // here.
                if (!ValidatePassword())
                {
                    valid = false;
                    IsPasswordError = true;
                }
            }

            // Only emptiness is tested; any non-empty text passes this check.
            if (string.IsNullOrEmpty(MobileNo))
            {
                MobileError = "Please provide valid mobile number";
                IsMobileError = true;
                valid = false;
            }

            if (string.IsNullOrEmpty(Howdidyoufindus))
            {
                FindUsError = "please provide how did you find us";
                IsFindUsError = true;
                valid = false;
            }


            return valid;
        }

        /// <summary>
        /// The checks run in order, and only the first failing rule sets PasswordError, so the user
        /// sees one message at a time. The length rule checks the length alone: 8 to 15 characters
        /// on a single line.
        /// </summary>
        bool ValidatePassword()
        {
            var hasNumber = new Regex(@"[0-9]+");
            var hasUpperChar = new Regex(@"[A-Z]+");
            // Anchored length test of 8 to 15 characters. Example: "Abcdefg1!" has 9 characters
            // and passes every rule, while "Abc1!" passes the two case rules and then fails here.
            var hasMiniMaxCharResult = new Regex(@"^.{8,15}$");
            var lowcaseregex = new Regex(@"[a-z]+");
            // Only the listed symbols count, and the trailing hyphen is literal; a character such
            // as a space or a tilde does not satisfy this rule.
            var speacialcharregex = new Regex(@"[!@#$%^&*()_+=\[{\]};:<>|./?,-]");

            // Rules are tried in this order: lower case, upper case, length, digit, symbol.
            // Example: "abcdefgh" passes the lower-case rule and stops at the upper-case one;
            // "Abcdefgh" gets as far as the digit rule.
            if (!lowcaseregex.IsMatch(Password))
            {
                PasswordError = "Password should contain at least one lower case letter";
                return false;
            }
            else if (!hasUpperChar.IsMatch(Password))
            {
                PasswordError = "Password should contain at least one upper case letter";
                return false;
            }
            else if (!hasMiniMaxCharResult.IsMatch(Password))
            {
                PasswordError = "Password should not be less than 8 characters or greater than 15 characters ";
                return false;
            }
            else if (!hasNumber.IsMatch(Password))
            {
                PasswordError = "Password should contain at least one numeric value";
                return false;
            }
            else if (!speacialcharregex.IsMatch(Password))
            {
                PasswordError = "Password should contain at least one special case characters";
                return false;
            }
            return true;
        }

        private void Clear()
        {
            // Resets only the six flags; entered values and message strings stay as they are.
            IsLoginError= IsNameError = IsEmailError= IsMobileError= IsPasswordError = IsFindUsError = false;
        }

        void OnLoginSuccess(bool islogin)
        {
             // The null-conditional call means a view model with no subscribers raises nothing and
             // does not throw.
             LoginSuccess?.Invoke(this, islogin);
        }


        void Google_Clicked(object obj)
        {
            // OnLoginComplete clears this again once the platform callback arrives.
            IsLoading = true;
           DependencyService.Get<IGoogleManager>().Login(OnLoginComplete);    //calling dependency service; the Google sign in comes back to OnLoginComplete
        }

        void Facebook_Clicked(object obj)
        {
            IsLoading = true;
        DependencyService.Get<IFacebookManager>().Login(OnLoginComplete);  //calling dependency service; the Facebook sign in comes back to OnLoginComplete
        }

        async void OnLoginComplete(SocialAuthModel model, string message)    //called back by the dependency service after Google or Facebook sign in
        {
            // Set again because this runs as a callback, separate from the click handler that
            // first set it.
            IsLoading = true;
            try
            {
                // A null model skips the lookup and falls through to clearing IsLoading and
                // closing the popup.
                if ( model != null)     //check whether this user already exists for the app
                {
                    UserProfile user = null;
                    await Task.Run(() =>
                    {
                        user = userService.SocailAuthByEmail(model.Email);
                    });

                    // An existing user is set in memory, saved, and reported as a success.
                    if (user != null)
                    {
                        Helper.UserProfile = user;
                        Helper.UserPersistDBService.Save(user);
                        OnLoginSuccess(true);
                    }
                    else
                    {
                      await RegisterbySocialAuth(model);   // if we dont find the user then we need to register from google/fb
                    }
                }
            }
            catch (Exception ex)
            {
                await _messageService.ShowAlertAsync("", "Error occured,please try again", "Cancel");
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
            // There is no finally here: these two steps run after either the try or the catch
            // completes, so the popup closes whether sign-in succeeded, failed or returned no
            // model.
            IsLoading = false;
            await App.Current.MainPage.Navigation.PopPopupAsync();
        }
        
        /// <summary>
        /// Registers the user from the google/fb sign in when no existing user was found
        /// </summary>
        /// <param name="model"></param>
        private async Task RegisterbySocialAuth(SocialAuthModel model)
        {
           
            try
            {

                // The password is a fixed prefix plus six random characters. A Provider value
                // other than exactly "Google", null included, gets the Facebook text, and
                // ContactNumber is sent as an empty string.
                UserProfile user = new UserProfile
                {
                    UserName = model.FirstName, EmailId = model.Email, IsActive = true, Password = "bdt" + RandomString(6), PhotoId = model.PicUrl, Howdidyoufindus = (model.Provider == "Google" ? "Logged in with Google mobile" : "Logged in with Facebook mobile"),
                    ContactNumber = ""
                };
                // Post replaces the local with whatever the service returns, possibly null.
                await Task.Run(() =>
                {
                    user = userService.Post(user);
                    
                });

                // Only Helper.UserProfile is set here, with no call to UserPersistDBService. A
                // null result raises no event at all.
                if (user != null)
                {
                    Helper.UserProfile = user;
                    OnLoginSuccess(true);
                }
            }
            catch (Exception ex)
            {
                // Exceptions stop here, so OnLoginComplete's own catch does not see them, and it
                // then goes on to close the popup.
                await _messageService.ShowAlertAsync("", "Error occured,please try again", "Cancel");
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        private string RandomString(int length)
        {
            // There are 36 symbols, and 252 is 7 times 36, the largest such multiple within a
            // byte's 256 values.
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var result = new char[length];
            using (var rng = RandomNumberGenerator.Create())
            {
                var buffer = new byte[1];
                for (int i = 0; i < length; i++)
                {
                    do
                    {
                        rng.GetBytes(buffer);
                    } while (buffer[0] >= 252);
                    result[i] = chars[buffer[0] % chars.Length];
                }
            }
            return new string(result);
        }
    }
}
