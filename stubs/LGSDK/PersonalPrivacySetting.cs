/*
 * Stand-in for the publisher SDK: the personal privacy settings window. There is no window; opening
 * it prints so, raises OnShow on a later frame and then OnClose on a later frame still, as if the
 * player had closed it at once.
 */
using System;

namespace ByteDance.Union.PersonalPrivacySetting
{
    public interface IPersonalPrivacySetting
    {
        Action OnShow { get; set; }
        Action OnClose { get; set; }

        void OpenPersonalPrivacySettingsWindow();
    }

    public class LGAndroidPersonalPrivacySetting : IPersonalPrivacySetting
    {
        public Action OnShow { get; set; }
        public Action OnClose { get; set; }

        public void OpenPersonalPrivacySettingsWindow()
        {
            Console.WriteLine("[SDK] opens the personal privacy settings window");
            MainThreadAnswer.Post(() =>
            {
                OnShow?.Invoke();
                MainThreadAnswer.Post(() => OnClose?.Invoke());
            });
        }
    }
}
