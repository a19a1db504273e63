/*
 * Plain serializable records for Glue responses: login token, user info, project list, project
 * info with a nested folder tree, model ids and versions, and the placement of models in a merge.
 * Each record has a public parameterless constructor and settable properties, which a name-based
 * serializer needs in order to create and fill it. That is also why the lower-case property names
 * must keep their exact spelling.
 */
namespace Talnelia.Revit {
    using System;

    /// <summary>
    /// A folder or a model in a Glue project's tree; folders have the type "folder" and list
    /// their folder_contents.
    /// </summary>
    [Serializable]
    public class glue_folder_node {

        public glue_folder_node() {
        }

        public string object_id {
            get;
            set;
        }

        public string name {
            get;
            set;
        }

        public string type {
            get;
            set;
        }

        public string version_id {
            get;
            set;
        }

        public int version {
            get;
            set;
        }

        /// <summary>
        /// This property makes the type recursive: each child is another glue_folder_node, so
        /// walking a tree means recursing through folder_contents. It stays null when a response
        /// leaves it out, so check for null before recursing.
        /// </summary>
        public glue_folder_node[] folder_contents {
            get;
            set;
        }
    }

    [Serializable]
    public class project_info_response_v1 {

        public project_info_response_v1() {
        }

        public string project_id {
            get;
            set;
        }

        public string project_name {
            get;
            set;
        }

        public string created_date {
            get;
            set;
        }

        /// <summary>
        /// This is the root level of the project tree; deeper levels hang off each node's
        /// folder_contents.
        /// </summary>
        public glue_folder_node[] folder_tree {
            get;
            set;
        }
    }

    [Serializable]
    public class project_list_response_v1 {

        public project_list_response_v1() {
        }

        public project_info_response_v1[] project_list {
            get;
            set;
        }
    }

    [Serializable]
    public class security_login_response_v1 {

        public security_login_response_v1() {
        }

        public string auth_token {
            get;
            set;
        }
    }

    [Serializable]
    public class user_info_response_v1 {

        public user_info_response_v1() {
        }

        public string login_name {
            get;
            set;
        }
    }

    [Serializable]
    public class ModelBaiscResponse {

        public ModelBaiscResponse() {
        }

        public string model_id {
            get;
            set;
        }
    }

    [Serializable]
    public class ModelInfo {

        public ModelInfo() {
        }

        public string model_version_id {
            get;
            set;
        }
    }

    /// <summary>
    /// One model of a merge: its version (Media), units and placement.
    /// </summary>
    [Serializable]
    public class model_units_and_transformation {

        public model_units_and_transformation() {
        }

        public string Media {
            get;
            set;
        }

        public string Units {
            get;
            set;
        }

        public string Type {
            get;
            set;
        }

        public int Version {
            get;
            set;
        }

        public model_transformation_info Transform {
            get;
            set;
        }
    }

    [Serializable]
    public class model_transformation_info {

        public model_transformation_info() {
        }

        public string Type {
            get;
            set;
        }

        public int Version {
            get;
            set;
        }

        /// <summary>
        /// The class fixes no length for Rotation, Scale or Translation, and each stays null until
        /// it is set.
        /// </summary>
        public double[] Rotation {
            get;
            set;
        }

        public double[] Scale {
            get;
            set;
        }

        public double[] Translation {
            get;
            set;
        }
    }
}
