/*
 * Serializable data holders with public parameterless constructors and auto-properties and no
 * logic of their own: one record carries upload identifiers, times, a total size, integer flags
 * and a checksum, and holds an array of per-chunk records.
 */
namespace Talnelia.Revit {
    using System;

    [Serializable]
    public class model_upload_response_v1 {

        public model_upload_response_v1() {
        }

        /// <summary>
        /// Typed as int, not bool, so any integer value can be stored here.
        /// </summary>
        public int is_new_model {
            get;
            set;
        }

        public string upload_time {
            get;
            set;
        }

        public string model_id {
            get;
            set;
        }

        public string model_version_id {
            get;
            set;
        }

        public int upload_complete {
            get;
            set;
        }

        public long upload_total_size {
            get;
            set;
        }

        public string md5_checksum {
            get;
            set;
        }

        /// <summary>
        /// Stays null until assigned, since no constructor creates the array.
        /// </summary>
        public chunk_parts[] chunk_parts {
            get;
            set;
        }
    }

    [Serializable]
    public class chunk_parts {
        public chunk_parts() {
        }

        public string file_name {
            get;
            set;
        }

        public int length {
            get;
            set;
        }

        public string created_date {
            get;
            set;
        }

        public string md5_checksum {
            get;
            set;
        }
    }
}
