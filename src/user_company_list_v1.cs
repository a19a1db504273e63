/*
 * Serializable data holders without logic, one of them with no members at all.
 */
namespace Talnelia.Revit {
    using System;

    [Serializable]
    public class model_clash_test_version {

        public model_clash_test_version() {
        }
    }

    [Serializable]
    public class company_info {

        public company_info() {
        }

        public string company_id {
            get;
            set;
        }
    }

    [Serializable]
    public class user_company_list {

        /// <summary>
        /// A public field, not a property; company_count is stored separately and is not computed
        /// from this array's length.
        /// </summary>
        public company_info[] list;

        public user_company_list() {
        }

        public int company_count {
            get;
            set;
        }
    }
}
