/*
 * Drives the options screen. Start wires the option buttons to the option view model, makes the
 * close button pop the view, and shows the GDPR entry only when the device country matches an
 * EUCountry name. Each Show refreshes the sign-in state texts, the version label, the user ID, the
 * default tab of every tab group and the distance unit toggles. The option model field is assigned
 * in Show, so the option button clicks need Show to have run first.
 */
using BaseFrame;
using static BaseFrame.BF_Enum;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class OptionViewController : ViewController
    {
        /// <summary>
        /// These values index the buttons array, so the inspector order of that array must match
        /// this enum order.
        /// </summary>
        private enum eOptButtons
        {
            Coupon,
            Language,
            Cs,
            FanPage,
            Google,
            Facebook,
            Notice,
            Gdpr,
            Apple
        }

        [SerializeField]
        private Text textVersion;
        [SerializeField]
        private Button buttonClose;
        [SerializeField]
        private Button[] buttons;                       // Option Buttons

        [SerializeField]
        private CustomTapButton[] tapButtons;           // TAP 버튼
        [SerializeField]
        private GameObject descriptionObj;
        [SerializeField]
        private Text uDidText;                          // 사용자 ID

        [SerializeField]
        private Toggle cmToggle;
        [SerializeField]
        private Toggle ftToggle;

        [SerializeField]
        private GameObject _EU_GdprObj;                 //  유럽  경우 on

        [SerializeField]
        private Button _blindBtn;

        [SerializeField]
        private Text txtGoogleState;

        [SerializeField]
        private Text txtAppleState;

        [SerializeField]
        private Text txtFacebookState;

        [SerializeField]
        private Text txtDescript;

        private OptionViewModel optionModel;

        public void Awake()
        {
            // The GDPR object must carry a Button component, or Awake throws here.
            _EU_GdprObj.GetComponent<Button>().onClick.AddListener(ButtonGDPR);
            _blindBtn.onClick.AddListener(ButtonBlind);
        }

        public void Start()
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                var button = buttons[i];
                button.onClick.AddListener(() =>
                {
                    // The model gets the button's object name and the first Text found in its
                    // children, so each option button needs at least one Text child.
                    optionModel.ButtonEvent(this, button.name, button.GetComponentsInChildren<Text>()[0]);
                });
            }

            buttonClose.onClick.AddListener(() =>
            {
                BF_Sound.Instance.PlayUiButtonSound();
                FlowNavigationHelper.Pop(this);
            });

            //eu aria
            string _country = BF_DeviceLocale.GetCountry();
            if (LocalCheckEU(_country))
            {
                _EU_GdprObj.SetActive(true);
            }
            else
            {
                _EU_GdprObj.SetActive(false);
            }
        }


        private bool LocalCheckEU(string _Country)
        {
            // Compares the country string with the names of EUCountry values 0 through 30, and
            // only an exact match, case included, counts.
            for (int i = 0; i < 31; i++)
            {
                if (_Country == ((EUCountry)i).ToString())
                {
                    return true;
                }
            }

            return false;
        }


        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            SetFlatformInfo();

            // The build version is shown only when the project information asset loads and the
            // service version flag is off. Every other case shows the app's display version.
            var info = Resources.Load<BF_ProjectInformation>("ProjectInformation");
            if (info != null)
            {
                if (BF_App.Instance.isServiceVersionDisplay)
                {
                    textVersion.text = BF_App.Instance.displayVersion;
                }
                else
                {
                    textVersion.text = info.GetDisplayBuildVersion();
                }
            }
            else
            {
                textVersion.text = BF_App.Instance.displayVersion;
            }

            // UDid
            if (PlatformService.Instance.Game.IsGuestUser)
                uDidText.text = BF_SystemInformation.USER_ID;
            else
                uDidText.text = PlatformService.Instance.Game.PlayerId;

            SetDefault();
        }

        public void SetFlatformInfo()
        {
            string desc = string.Empty;
            bool isLogin = false;


             // Google is always shown and Apple is always hidden here, whatever the platform.
             buttons[(int)eOptButtons.Google].gameObject.SetActive(true);
             buttons[(int)eOptButtons.Apple].gameObject.SetActive(false);

            // A non-guest counts as signed in. The Google button stays clickable only for a guest
            // while isObt is off, so a guest with isObt true sees it disabled.
            isLogin = !PlatformService.Instance.Game.IsGuestUser;

            // 로그인 유무
            buttons[(int)eOptButtons.Google].interactable = !isLogin && !BF_App.Instance.isObt;
            if (isLogin == true)
                desc = "Option_Connection";
            else
                desc = "Option_Disconnection";

            // Text
            txtGoogleState.text = BF_Localization.Instance.GetText(desc, eTextCategory.Option);
            txtDescript.text = BF_Localization.Instance.GetText("Option_Description", eTextCategory.Option);


            // temp disable
            isLogin = true;
            // isLogin is forced to true just above, so Facebook always shows the disconnection
            // text and its button is never clickable.
            desc = "Option_Disconnection";

            txtFacebookState.text = BF_Localization.Instance.GetText(desc, eTextCategory.Option);
            buttons[(int)eOptButtons.Facebook].interactable = !isLogin;
        }


        private void SetDefault()
        {
            // The field must be set before SetTapDefaultButtonEvent, which asks it for each
            // group's default index. The option button listeners from Start also call it.
            optionModel = GameIoc.OptionViewModel;
            SetTapDefaultButtonEvent();

            switch (BF_Singleton<BF_DataManager>.Instance.distanceUnitType)
            {
                case eUnitType.cm:
                    cmToggle.isOn = true;
                    break;
                case eUnitType.ft:
                    ftToggle.isOn = true;
                    break;
                // Any other unit falls back to the cm toggle.
                default:
                    cmToggle.isOn = true;
                    break;
            }
        }

        private void SetTapDefaultButtonEvent()
        {
            for (int i = 0; i < tapButtons.Length; i++)
            {
                // Each tab group is looked up by its object name, and SetButton clicks the
                // returned index, so the selection and the model notification happen as they would
                // for a user click.
                tapButtons[i].SetButton(optionModel.TapButtonDefault(tapButtons[i].name));
            }
        }

        public void ButtonCM(bool active)
        {
            // Only the toggle switching on sets the unit, and the off notification is ignored.
            if (active == true)
                GameIoc.OptionViewModel.SetDistanceUnit(eUnitType.cm);
        }

        public void ButtonFT(bool active)
        {
            if (active == true)
                GameIoc.OptionViewModel.SetDistanceUnit(eUnitType.ft);
        }

        public void ButtonGDPR()
        {
            BF_App.Instance.isplay = true;
            FlowNavigationHelper.ChangeScene(eScene.Gdpr, null);
        }

        public void ButtonBlind()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }
    }
}
