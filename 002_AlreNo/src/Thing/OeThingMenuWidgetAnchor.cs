/*
 * A menu widget with one string setting, STR_NAME, whose default value is "DEFAULT".
 */
using AlreNo.Utils;
namespace AlreNo.Thing
{
    public class OeThingMenuWidgetAnchor : OeThingMenuWidget
    {

        public const string SETTINGS_STR_NAME = "STR_NAME";

        public OeThingMenuWidgetAnchor()
        {

            Do_InitSetting(SETTINGS_STR_NAME, "DEFAULT");

        }



    }
}
