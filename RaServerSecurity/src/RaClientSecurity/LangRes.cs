/*
 * Groups the integer text ids of the server security tool by dialog: main window menus, one common
 * control text, and the server settings dialog. Each group starts its own block, at 64000, 64100
 * and 64200, and counts upward by one. The classes carry no access modifier, so they are internal
 * and only this assembly sees the ids.
 */
namespace RaClientSecurity
{
    // Text ids of the server security tool, passed to Utils.GetRaText. The real numbers are in RaBase's text tables,
    // not in the tree: these are numbered in order and must be checked against them.

    static class LangResDlgMain
    {
        public const int IDS_MENU_FILE = 64000;
        public const int IDS_MENU_HELP = 64001;
        public const int IDS_ABOUT = 64002;
    }

    static class LangResCommCtrl
    {
        /// <summary>
        /// The only id in its group, 64100.
        /// </summary>
        public const int IDS_HELPCLOSE = 64100;
    }

    static class LangResDlgServer
    {
        /// <summary>
        /// The server dialog ids run from 64200 to 64225 with no gaps, 26 ids in all, including the
        /// general file-save and port-range texts.
        /// </summary>
        public const int IDS_SERVER_SETTINGS_TITLE = 64200;
        public const int IDS_SERVER_ALLOWED_CLIENTS_WORKGROUP = 64201;
        public const int IDS_SERVER_ALLOWED_CLIENTS_MANUAL = 64202;
        public const int IDS_SERVER_ALLOWED_CLIENTS_DOMAIN = 64203;
        public const int IDS_SERVER_ACCOUNTS = 64204;
        public const int IDS_SERVER_ALLOWED = 64205;
        public const int IDS_SERVER_ADD = 64206;
        public const int IDS_SERVER_REMOVE = 64207;
        public const int IDS_SERVER_ACCESS_GRPC_TITEL = 64208;
        public const int IDS_SERVER_ACCESS_GRPC_ALLOW = 64209;
        public const int IDS_SERVER_ACCESS_GRPC_PORT_LOCAL = 64210;
        public const int IDS_SERVER_ACCESS_GRPC_ALLOW_REMOTE = 64211;
        public const int IDS_SERVER_ACCESS_GRPC_PORT_REMOTE = 64212;
        public const int IDS_SERVER_SAVE = 64213;
        public const int IDS_GENERAL_FILE_SAVE_FAILED = 64214;
        public const int IDS_ASSIGN_PORT_RANGE = 64215;
        public const int IDS_RANGE = 64216;
        public const int IDS_SERVER_CHANGED_CLOSE = 64217;
        public const int IDS_SERVER_RESTART_REQUEST = 64218;
        public const int IDS_ACCOUNTS_SAVE_INFORMATION = 64219;
        public const int IDS_ACCOUNTS_SAVE = 64220;
        public const int IDS_STOP_SERVICE = 64221;
        public const int IDS_START_SERVICE = 64222;
        public const int IDS_RESTART_SERVER = 64223;
        public const int IDS_SERVER_SETTINGS_CHANGED = 64224;
        /// <summary>
        /// Last id of the block; the next free number here is 64226.
        /// </summary>
        public const int IDS_SERVER_SETTINGS_CLOSE = 64225;
    }
}
