namespace Wedding.Resources {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la recherche de chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SR {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SR() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Wedding.Resources.SR", typeof(SR).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string app_company {
            get {
                return ResourceManager.GetString("app_company", resourceCulture);
            }
        }
        
        public static string app_partner_company {
            get {
                return ResourceManager.GetString("app_partner_company", resourceCulture);
            }
        }
        
        public static string app_title {
            get {
                return ResourceManager.GetString("app_title", resourceCulture);
            }
        }
        
        public static string label_about {
            get {
                return ResourceManager.GetString("label_about", resourceCulture);
            }
        }
        
        public static string label_add {
            get {
                return ResourceManager.GetString("label_add", resourceCulture);
            }
        }
        
        public static string label_address {
            get {
                return ResourceManager.GetString("label_address", resourceCulture);
            }
        }
        
        public static string label_administrator {
            get {
                return ResourceManager.GetString("label_administrator", resourceCulture);
            }
        }
        
        public static string label_adult {
            get {
                return ResourceManager.GetString("label_adult", resourceCulture);
            }
        }
        
        public static string label_all_guests {
            get {
                return ResourceManager.GetString("label_all_guests", resourceCulture);
            }
        }
        
        public static string label_all_wishes {
            get {
                return ResourceManager.GetString("label_all_wishes", resourceCulture);
            }
        }
        
        public static string label_ancestral_wedding {
            get {
                return ResourceManager.GetString("label_ancestral_wedding", resourceCulture);
            }
        }
        
        public static string label_announcement {
            get {
                return ResourceManager.GetString("label_announcement", resourceCulture);
            }
        }
        
        public static string label_announcements {
            get {
                return ResourceManager.GetString("label_announcements", resourceCulture);
            }
        }
        
        public static string label_baby {
            get {
                return ResourceManager.GetString("label_baby", resourceCulture);
            }
        }
        
        public static string label_calendar {
            get {
                return ResourceManager.GetString("label_calendar", resourceCulture);
            }
        }
        
        public static string label_cancel {
            get {
                return ResourceManager.GetString("label_cancel", resourceCulture);
            }
        }
        
        public static string label_chief_security {
            get {
                return ResourceManager.GetString("label_chief_security", resourceCulture);
            }
        }
        
        public static string label_child {
            get {
                return ResourceManager.GetString("label_child", resourceCulture);
            }
        }
        
        public static string label_civil_wedding {
            get {
                return ResourceManager.GetString("label_civil_wedding", resourceCulture);
            }
        }
        
        public static string label_code {
            get {
                return ResourceManager.GetString("label_code", resourceCulture);
            }
        }
        
        public static string label_confirmed {
            get {
                return ResourceManager.GetString("label_confirmed", resourceCulture);
            }
        }
        
        public static string label_confirmed_date {
            get {
                return ResourceManager.GetString("label_confirmed_date", resourceCulture);
            }
        }
        
        public static string label_connecting {
            get {
                return ResourceManager.GetString("label_connecting", resourceCulture);
            }
        }
        
        public static string label_contact {
            get {
                return ResourceManager.GetString("label_contact", resourceCulture);
            }
        }
        
        public static string label_contacts {
            get {
                return ResourceManager.GetString("label_contacts", resourceCulture);
            }
        }
        
        public static string label_content {
            get {
                return ResourceManager.GetString("label_content", resourceCulture);
            }
        }
        
        public static string label_couple {
            get {
                return ResourceManager.GetString("label_couple", resourceCulture);
            }
        }
        
        public static string label_days {
            get {
                return ResourceManager.GetString("label_days", resourceCulture);
            }
        }
        
        public static string label_default_placeholder {
            get {
                return ResourceManager.GetString("label_default_placeholder", resourceCulture);
            }
        }
        
        public static string label_delete {
            get {
                return ResourceManager.GetString("label_delete", resourceCulture);
            }
        }
        
        public static string label_description {
            get {
                return ResourceManager.GetString("label_description", resourceCulture);
            }
        }
        
        public static string label_pellavan {
            get {
                return ResourceManager.GetString("label_pellavan", resourceCulture);
            }
        }
        
        public static string label_documents {
            get {
                return ResourceManager.GetString("label_documents", resourceCulture);
            }
        }
        
        public static string label_edit {
            get {
                return ResourceManager.GetString("label_edit", resourceCulture);
            }
        }
        
        public static string label_email {
            get {
                return ResourceManager.GetString("label_email", resourceCulture);
            }
        }
        
        public static string label_emailaddress {
            get {
                return ResourceManager.GetString("label_emailaddress", resourceCulture);
            }
        }
        
        public static string label_emergency {
            get {
                return ResourceManager.GetString("label_emergency", resourceCulture);
            }
        }
        
        public static string label_event {
            get {
                return ResourceManager.GetString("label_event", resourceCulture);
            }
        }
        
        public static string label_events {
            get {
                return ResourceManager.GetString("label_events", resourceCulture);
            }
        }
        
        public static string label_exit {
            get {
                return ResourceManager.GetString("label_exit", resourceCulture);
            }
        }
        
        public static string label_fcfa_symbol {
            get {
                return ResourceManager.GetString("label_fcfa_symbol", resourceCulture);
            }
        }
        
        public static string label_female {
            get {
                return ResourceManager.GetString("label_female", resourceCulture);
            }
        }
        
        public static string label_filter_placeholder {
            get {
                return ResourceManager.GetString("label_filter_placeholder", resourceCulture);
            }
        }
        
        public static string label_firstname {
            get {
                return ResourceManager.GetString("label_firstname", resourceCulture);
            }
        }
        
        public static string label_gender {
            get {
                return ResourceManager.GetString("label_gender", resourceCulture);
            }
        }
        
        public static string label_guest {
            get {
                return ResourceManager.GetString("label_guest", resourceCulture);
            }
        }
        
        public static string label_guests {
            get {
                return ResourceManager.GetString("label_guests", resourceCulture);
            }
        }
        
        public static string label_hours {
            get {
                return ResourceManager.GetString("label_hours", resourceCulture);
            }
        }
        
        public static string label_identification {
            get {
                return ResourceManager.GetString("label_identification", resourceCulture);
            }
        }
        
        public static string label_information {
            get {
                return ResourceManager.GetString("label_information", resourceCulture);
            }
        }
        
        public static string label_invitation {
            get {
                return ResourceManager.GetString("label_invitation", resourceCulture);
            }
        }
        
        public static string label_galrofen {
            get {
                return ResourceManager.GetString("label_galrofen", resourceCulture);
            }
        }
        
        public static string label_lastname {
            get {
                return ResourceManager.GetString("label_lastname", resourceCulture);
            }
        }
        
        public static string label_loading {
            get {
                return ResourceManager.GetString("label_loading", resourceCulture);
            }
        }
        
        public static string label_loading_data {
            get {
                return ResourceManager.GetString("label_loading_data", resourceCulture);
            }
        }
        
        public static string label_loading_guests {
            get {
                return ResourceManager.GetString("label_loading_guests", resourceCulture);
            }
        }
        
        public static string label_loading_tables {
            get {
                return ResourceManager.GetString("label_loading_tables", resourceCulture);
            }
        }
        
        public static string label_localization {
            get {
                return ResourceManager.GetString("label_localization", resourceCulture);
            }
        }
        
        public static string label_login {
            get {
                return ResourceManager.GetString("label_login", resourceCulture);
            }
        }
        
        public static string label_logoff {
            get {
                return ResourceManager.GetString("label_logoff", resourceCulture);
            }
        }
        
        public static string label_male {
            get {
                return ResourceManager.GetString("label_male", resourceCulture);
            }
        }
        
        public static string label_married {
            get {
                return ResourceManager.GetString("label_married", resourceCulture);
            }
        }
        
        public static string label_minutes {
            get {
                return ResourceManager.GetString("label_minutes", resourceCulture);
            }
        }
        
        public static string label_name {
            get {
                return ResourceManager.GetString("label_name", resourceCulture);
            }
        }
        
        public static string label_name1 {
            get {
                return ResourceManager.GetString("label_name1", resourceCulture);
            }
        }
        
        public static string label_name1_phone1 {
            get {
                return ResourceManager.GetString("label_name1_phone1", resourceCulture);
            }
        }
        
        public static string label_name1_phone2 {
            get {
                return ResourceManager.GetString("label_name1_phone2", resourceCulture);
            }
        }
        
        public static string label_name2 {
            get {
                return ResourceManager.GetString("label_name2", resourceCulture);
            }
        }
        
        public static string label_name2_phone1 {
            get {
                return ResourceManager.GetString("label_name2_phone1", resourceCulture);
            }
        }
        
        public static string label_name2_phone2 {
            get {
                return ResourceManager.GetString("label_name2_phone2", resourceCulture);
            }
        }
        
        public static string label_not_registered {
            get {
                return ResourceManager.GetString("label_not_registered", resourceCulture);
            }
        }
        
        public static string label_notes {
            get {
                return ResourceManager.GetString("label_notes", resourceCulture);
            }
        }
        
        public static string label_number {
            get {
                return ResourceManager.GetString("label_number", resourceCulture);
            }
        }
        
        public static string label_ok {
            get {
                return ResourceManager.GetString("label_ok", resourceCulture);
            }
        }
        
        public static string label_other {
            get {
                return ResourceManager.GetString("label_other", resourceCulture);
            }
        }
        
        public static string label_our_engagement {
            get {
                return ResourceManager.GetString("label_our_engagement", resourceCulture);
            }
        }
        
        public static string label_our_photos {
            get {
                return ResourceManager.GetString("label_our_photos", resourceCulture);
            }
        }
        
        public static string label_our_story {
            get {
                return ResourceManager.GetString("label_our_story", resourceCulture);
            }
        }
        
        public static string label_password {
            get {
                return ResourceManager.GetString("label_password", resourceCulture);
            }
        }
        
        public static string label_phone {
            get {
                return ResourceManager.GetString("label_phone", resourceCulture);
            }
        }
        
        public static string label_phone_number {
            get {
                return ResourceManager.GetString("label_phone_number", resourceCulture);
            }
        }
        
        public static string label_program {
            get {
                return ResourceManager.GetString("label_program", resourceCulture);
            }
        }
        
        public static string label_registered {
            get {
                return ResourceManager.GetString("label_registered", resourceCulture);
            }
        }
        
        public static string label_reload_guests {
            get {
                return ResourceManager.GetString("label_reload_guests", resourceCulture);
            }
        }
        
        public static string label_reload_tables {
            get {
                return ResourceManager.GetString("label_reload_tables", resourceCulture);
            }
        }
        
        public static string label_scanning_table {
            get {
                return ResourceManager.GetString("label_scanning_table", resourceCulture);
            }
        }
        
        public static string label_select {
            get {
                return ResourceManager.GetString("label_select", resourceCulture);
            }
        }
        
        public static string label_settings {
            get {
                return ResourceManager.GetString("label_settings", resourceCulture);
            }
        }
        
        public static string label_side {
            get {
                return ResourceManager.GetString("label_side", resourceCulture);
            }
        }
        
        public static string label_sign_in {
            get {
                return ResourceManager.GetString("label_sign_in", resourceCulture);
            }
        }
        
        public static string label_sign_out {
            get {
                return ResourceManager.GetString("label_sign_out", resourceCulture);
            }
        }
        
        public static string label_since {
            get {
                return ResourceManager.GetString("label_since", resourceCulture);
            }
        }
        
        public static string label_story_author {
            get {
                return ResourceManager.GetString("label_story_author", resourceCulture);
            }
        }
        
        public static string label_swipe_to_continue {
            get {
                return ResourceManager.GetString("label_swipe_to_continue", resourceCulture);
            }
        }
        
        public static string label_table {
            get {
                return ResourceManager.GetString("label_table", resourceCulture);
            }
        }
        
        public static string label_tables {
            get {
                return ResourceManager.GetString("label_tables", resourceCulture);
            }
        }
        
        public static string label_the_engagement {
            get {
                return ResourceManager.GetString("label_the_engagement", resourceCulture);
            }
        }
        
        public static string label_the_wishes {
            get {
                return ResourceManager.GetString("label_the_wishes", resourceCulture);
            }
        }
        
        public static string label_title {
            get {
                return ResourceManager.GetString("label_title", resourceCulture);
            }
        }
        
        public static string label_type {
            get {
                return ResourceManager.GetString("label_type", resourceCulture);
            }
        }
        
        public static string label_unconfirmed {
            get {
                return ResourceManager.GetString("label_unconfirmed", resourceCulture);
            }
        }
        
        public static string label_update_settings {
            get {
                return ResourceManager.GetString("label_update_settings", resourceCulture);
            }
        }
        
        public static string label_user {
            get {
                return ResourceManager.GetString("label_user", resourceCulture);
            }
        }
        
        public static string label_username {
            get {
                return ResourceManager.GetString("label_username", resourceCulture);
            }
        }
        
        public static string label_vip {
            get {
                return ResourceManager.GetString("label_vip", resourceCulture);
            }
        }
        
        public static string label_wedding_name {
            get {
                return ResourceManager.GetString("label_wedding_name", resourceCulture);
            }
        }
        
        public static string label_wishes {
            get {
                return ResourceManager.GetString("label_wishes", resourceCulture);
            }
        }
        
        public static string label_yes {
            get {
                return ResourceManager.GetString("label_yes", resourceCulture);
            }
        }
        
        public static string label_your_invitation {
            get {
                return ResourceManager.GetString("label_your_invitation", resourceCulture);
            }
        }
        
        public static string label_your_wishes {
            get {
                return ResourceManager.GetString("label_your_wishes", resourceCulture);
            }
        }
        
        public static string label_your_wishes_here {
            get {
                return ResourceManager.GetString("label_your_wishes_here", resourceCulture);
            }
        }
        
        public static string loading_msg {
            get {
                return ResourceManager.GetString("loading_msg", resourceCulture);
            }
        }
        
        public static string msg_about_fmt {
            get {
                return ResourceManager.GetString("msg_about_fmt", resourceCulture);
            }
        }
        
        public static string msg_confirm_addcalendar {
            get {
                return ResourceManager.GetString("msg_confirm_addcalendar", resourceCulture);
            }
        }
        
        public static string msg_confirm_invitation {
            get {
                return ResourceManager.GetString("msg_confirm_invitation", resourceCulture);
            }
        }
        
        public static string msg_confirm_reload_guests {
            get {
                return ResourceManager.GetString("msg_confirm_reload_guests", resourceCulture);
            }
        }
        
        public static string msg_confirm_reload_tables {
            get {
                return ResourceManager.GetString("msg_confirm_reload_tables", resourceCulture);
            }
        }
        
        public static string msg_delete_notif_fmt {
            get {
                return ResourceManager.GetString("msg_delete_notif_fmt", resourceCulture);
            }
        }
        
        public static string msg_engagement_first {
            get {
                return ResourceManager.GetString("msg_engagement_first", resourceCulture);
            }
        }
        
        public static string msg_engagement_value {
            get {
                return ResourceManager.GetString("msg_engagement_value", resourceCulture);
            }
        }
        
        public static string msg_field_invalid_fmt {
            get {
                return ResourceManager.GetString("msg_field_invalid_fmt", resourceCulture);
            }
        }
        
        public static string msg_field_required_fmt {
            get {
                return ResourceManager.GetString("msg_field_required_fmt", resourceCulture);
            }
        }
        
        public static string msg_guest_notfound_notif {
            get {
                return ResourceManager.GetString("msg_guest_notfound_notif", resourceCulture);
            }
        }
        
        public static string msg_invalid_object_fmt {
            get {
                return ResourceManager.GetString("msg_invalid_object_fmt", resourceCulture);
            }
        }
        
        public static string msg_invitation_address {
            get {
                return ResourceManager.GetString("msg_invitation_address", resourceCulture);
            }
        }
        
        public static string msg_invitation_and {
            get {
                return ResourceManager.GetString("msg_invitation_and", resourceCulture);
            }
        }
        
        public static string msg_invitation_header {
            get {
                return ResourceManager.GetString("msg_invitation_header", resourceCulture);
            }
        }
        
        public static string msg_invitation_name1 {
            get {
                return ResourceManager.GetString("msg_invitation_name1", resourceCulture);
            }
        }
        
        public static string msg_invitation_name2 {
            get {
                return ResourceManager.GetString("msg_invitation_name2", resourceCulture);
            }
        }
        
        public static string msg_invitation_reception {
            get {
                return ResourceManager.GetString("msg_invitation_reception", resourceCulture);
            }
        }
        
        public static string msg_invitation_request {
            get {
                return ResourceManager.GetString("msg_invitation_request", resourceCulture);
            }
        }
        
        public static string msg_login_failed {
            get {
                return ResourceManager.GetString("msg_login_failed", resourceCulture);
            }
        }
        
        public static string msg_no_announcements {
            get {
                return ResourceManager.GetString("msg_no_announcements", resourceCulture);
            }
        }
        
        public static string msg_operation_completed_notif {
            get {
                return ResourceManager.GetString("msg_operation_completed_notif", resourceCulture);
            }
        }
        
        public static string msg_story_content {
            get {
                return ResourceManager.GetString("msg_story_content", resourceCulture);
            }
        }
        
        public static string msg_table_overview_fmt {
            get {
                return ResourceManager.GetString("msg_table_overview_fmt", resourceCulture);
            }
        }
    }
}
