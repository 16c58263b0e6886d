/*
 * Holds one configuration record with every setting stored as a plain string, unparsed and
 * unchecked, plus an enumeration of wait states.
 */
namespace LANNOTRA
{
    public struct DALIStruct
    {
        public string daliConfigName;
        public string daliDescription;
        public string addressOptionStr;
        public string address;
        public string group;
        public string addressOption;
        public string maxLevel;
        public string minLevel;
        public string powerOnLevel;
        public string failureLevel;
        public string lampOptionStr;
        public string lampOption;
        public string lampLevel;
        public string fadeRate;
        public string fadeTime;
        public string scene;
        public string sceneLevel;
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 of a DALI_WAIT_OPT matches no named member.
    /// </summary>
    public enum DALI_WAIT_OPT
    {
        wait_Response=1,
        wait_LampResponse,
        wait_Searching,
        wait_Changing,
        wait_Allocating
    }
}
