/*
 * Holds the string keys used to read API responses: the top-level error, message and result keys,
 * the field names nested under the result, and the keys of a paged leaderboard.
 */
namespace June.Api.Schema {
    public class APIResponse {
        public const string Error = "error";
        public const string Message = "msg";
        public const string Result = "result";

        public class ResultFields {
            public const string Created = "created";
            public const string Updated = "updated";
            public const string Success = "success";
            public const string Fraud = "fraud";
            public const string Player = "player";
            public const string Items = "items";
            /// <summary>
            /// Page, ResultsPerPage and Leaderboard use the same strings as the Leaderboard class
            /// below, so either set reads the same response keys.
            /// </summary>
            public const string Page = "pg";
            public const string ResultsPerPage = "rp";
            public const string Leaderboard = "lb";
            public const string Data = "data";
            public const string Available = "available";
            public const string Banned = "banned";
            public const string Name = "nm";
            public const string NameSuffix = "nms";
        }
    }
    /// <summary>
    /// Keys for a leaderboard page: page number, results per page and the list of entries.
    /// </summary>
    public class Leaderboard {
        public const string PageNo = "pg";
        public const string ResultsPerPage = "rp";
        public const string LeaderboardItems = "lb";
    }
}
