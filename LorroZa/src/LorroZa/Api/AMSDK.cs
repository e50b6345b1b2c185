/*
 * Static entry point for SDK-wide settings; every method forwards through ClientFactory to the
 * Android bridge. Gender is turned into an integer here, and the bridge maps it back to a Java
 * enum constant.
 */
using System;
using LorroZa.Platforms;

namespace LorroZa.Api
{

    public class AMSDK
    {
        //-----------------LorroZa types----------------//
        [Flags]
        private enum AdType
        {
            /// <summary>
            /// The values are powers of two so they combine as bit flags; for example,
            /// LorrozaBanner_Bottom | LorrozaInterstitital is 5.
            /// </summary>
            LorrozaBanner_Bottom = 1,
            LorrozaBanner_Top = 2,
            LorrozaInterstitital = 4,
            LorrozaRewarded = 8
        };
        //---------------------------------------------------//

        public enum Gender
        {
            MALE,
            FEMALE,
            UNDEFINED
        }

        public static void Init(String appKey)
        {
            ClientFactory.InitSDK(appKey);
        }

        public static void SetTestMode(bool testMode)
        {
            ClientFactory.SetTestMode(testMode);
        }

        /// <summary>
        /// Sends MALE as 2, FEMALE as 1, and UNDEFINED or any other value as 0. Casting the enum
        /// directly would send different numbers, since MALE is 0 as an enum value.
        /// </summary>
        public static void SetGender(Gender gender)
        {
            switch (gender)
            {
                case Gender.MALE:
                    ClientFactory.SetGender(2);
                    break;
                case Gender.FEMALE:
                    ClientFactory.SetGender(1);
                    break;
                default:
                    ClientFactory.SetGender(0);
                    break;
            }
            
        }

        public static void SetAge(String age)
        {
            ClientFactory.SetAge(age);
        }

        public static void SetLanguage(String language)
        {
            ClientFactory.SetLanguage(language);
        }

        public static void SetKeywords(String keywords)
        {
            ClientFactory.SetKeywords(keywords);
        }
    }
}
