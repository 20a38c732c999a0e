/*
 * Resource ids for the Android project, split over partial classes. Drawable holds the icon id
 * used by the notification builders. Styleable declares one static int array per styleable group
 * of the view libraries the app uses.
 */
namespace DalroVia.Droid
{
    /// <summary>
    /// Declares what Resource.designer.cs assigns, and the drawables the head names.
    /// </summary>
    public partial class Resource
    {
        public partial class Drawable
        {
            /// <summary>
            /// A const is copied into every use at compile time. This number therefore has to equal
            /// the id the build gives app_icon, or notifications point at the wrong drawable.
            /// </summary>
            public const int app_icon = 2131165184;
        }

        public partial class Styleable
        {
            /// <summary>
            /// None of these arrays has an initializer, so each reads as null until some code
            /// assigns it. As static fields, each array is shared by the whole app.
            /// </summary>
            public static int[] ActionBar;
            public static int[] ActionBarLayout;
            public static int[] ActionMenuItemView;
            public static int[] ActionMenuView;
            public static int[] ActionMode;
            public static int[] ActivityChooserView;
            public static int[] AlertDialog;
            public static int[] AppBarLayout;
            public static int[] AppBarLayoutStates;
            public static int[] AppBarLayout_Layout;
            public static int[] AppCompatImageView;
            public static int[] AppCompatSeekBar;
            public static int[] AppCompatTextHelper;
            public static int[] AppCompatTextView;
            public static int[] AppCompatTheme;
            public static int[] BottomNavigationView;
            public static int[] BottomSheetBehavior_Layout;
            public static int[] ButtonBarLayout;
            public static int[] CardView;
            public static int[] CirclePageIndicator;
            public static int[] CollapsingToolbarLayout;
            public static int[] CollapsingToolbarLayout_Layout;
            public static int[] ColorStateListItem;
            public static int[] CompoundButton;
            public static int[] com_facebook_like_view;
            public static int[] com_facebook_login_view;
            public static int[] com_facebook_profile_picture_view;
            public static int[] CoordinatorLayout;
            public static int[] CoordinatorLayout_Layout;
            public static int[] DesignTheme;
            public static int[] DrawerArrowToggle;
            public static int[] FloatingActionButton;
            public static int[] FloatingActionButton_Behavior_Layout;
            public static int[] FontFamily;
            public static int[] FontFamilyFont;
            public static int[] ForegroundLinearLayout;
            public static int[] LinearLayoutCompat;
            public static int[] LinearLayoutCompat_Layout;
            public static int[] ListPopupWindow;
            public static int[] LoadingImageView;
            public static int[] MediaRouteButton;
            public static int[] MenuGroup;
            public static int[] MenuItem;
            public static int[] MenuView;
            public static int[] NavigationView;
            public static int[] PopupWindow;
            public static int[] PopupWindowBackgroundState;
            public static int[] RecycleListView;
            public static int[] RecyclerView;
            public static int[] ScrimInsetsFrameLayout;
            public static int[] ScrollingViewBehavior_Layout;
            public static int[] SearchView;
            public static int[] SignInButton;
            public static int[] SnackbarLayout;
            public static int[] Spinner;
            public static int[] SwitchCompat;
            public static int[] TabItem;
            public static int[] TabLayout;
            public static int[] TextAppearance;
            public static int[] TextInputLayout;
            public static int[] Toolbar;
            public static int[] View;
            public static int[] ViewBackgroundHelper;
            public static int[] ViewPagerIndicator;
            public static int[] ViewStubCompat;
        }
    }
}
