#pragma warning disable 1591

namespace Ralsaren.Droid {
	
	
	public partial class Resource {
		
		public class String {
			
			// aapt resource value: 0x7f130000
			public const int abc_action_bar_home_description = 2131623936;
			
			// aapt resource value: 0x7f130001
			public const int abc_action_bar_up_description = 2131623937;
			
			// aapt resource value: 0x7f130002
			public const int abc_action_menu_overflow_description = 2131623938;
			
			// aapt resource value: 0x7f130003
			public const int abc_action_mode_done = 2131623939;
			
			// aapt resource value: 0x7f130005
			public const int abc_activitychooserview_choose_application = 2131623941;
			
			// aapt resource value: 0x7f130004
			public const int abc_activity_chooser_view_see_all = 2131623940;
			
			// aapt resource value: 0x7f130006
			public const int abc_capital_off = 2131623942;
			
			// aapt resource value: 0x7f130007
			public const int abc_capital_on = 2131623943;
			
			// aapt resource value: 0x7f130008
			public const int abc_menu_alt_shortcut_label = 2131623944;
			
			// aapt resource value: 0x7f130009
			public const int abc_menu_ctrl_shortcut_label = 2131623945;
			
			// aapt resource value: 0x7f13000a
			public const int abc_menu_delete_shortcut_label = 2131623946;
			
			// aapt resource value: 0x7f13000b
			public const int abc_menu_enter_shortcut_label = 2131623947;
			
			// aapt resource value: 0x7f13000c
			public const int abc_menu_function_shortcut_label = 2131623948;
			
			// aapt resource value: 0x7f13000d
			public const int abc_menu_meta_shortcut_label = 2131623949;
			
			// aapt resource value: 0x7f13000e
			public const int abc_menu_shift_shortcut_label = 2131623950;
			
			// aapt resource value: 0x7f13000f
			public const int abc_menu_space_shortcut_label = 2131623951;
			
			// aapt resource value: 0x7f130010
			public const int abc_menu_sym_shortcut_label = 2131623952;
			
			// aapt resource value: 0x7f130011
			public const int abc_prepend_shortcut_label = 2131623953;
			
			// aapt resource value: 0x7f130013
			public const int abc_searchview_description_clear = 2131623955;
			
			// aapt resource value: 0x7f130014
			public const int abc_searchview_description_query = 2131623956;
			
			// aapt resource value: 0x7f130015
			public const int abc_searchview_description_search = 2131623957;
			
			// aapt resource value: 0x7f130016
			public const int abc_searchview_description_submit = 2131623958;
			
			// aapt resource value: 0x7f130017
			public const int abc_searchview_description_voice = 2131623959;
			
			// aapt resource value: 0x7f130012
			public const int abc_search_hint = 2131623954;
			
			// aapt resource value: 0x7f130018
			public const int abc_shareactionprovider_share_with = 2131623960;
			
			// aapt resource value: 0x7f130019
			public const int abc_shareactionprovider_share_with_application = 2131623961;
			
			// aapt resource value: 0x7f13001a
			public const int abc_toolbar_collapse_description = 2131623962;
			
			// aapt resource value: 0x7f13001b
			public const int action_no_permissions = 2131623963;
			
			// aapt resource value: 0x7f13001e
			public const int appbar_scrolling_view_behavior = 2131623966;
			
			// aapt resource value: 0x7f13001c
			public const int app_name = 2131623964;
			
			// aapt resource value: 0x7f13001d
			public const int app_name_pro = 2131623965;
			
			// aapt resource value: 0x7f13001f
			public const int basicosProvider_nif = 2131623967;
			
			// aapt resource value: 0x7f130020
			public const int basicosProvider_paquetes = 2131623968;
			
			// aapt resource value: 0x7f130021
			public const int basicosProvider_peso_medio = 2131623969;
			
			// aapt resource value: 0x7f130022
			public const int basicosProvider_tn_estimadas = 2131623970;
			
			// aapt resource value: 0x7f130023
			public const int basicos_almacen = 2131623971;
			
			// aapt resource value: 0x7f130024
			public const int basicos_campana = 2131623972;
			
			// aapt resource value: 0x7f130025
			public const int basicos_catastro = 2131623973;
			
			// aapt resource value: 0x7f130026
			public const int basicos_comunidad = 2131623974;
			
			// aapt resource value: 0x7f130027
			public const int basicos_coordenadas = 2131623975;
			
			// aapt resource value: 0x7f130028
			public const int basicos_fecha = 2131623976;
			
			// aapt resource value: 0x7f130029
			public const int basicos_gps = 2131623977;
			
			// aapt resource value: 0x7f13002a
			public const int basicos_municipio = 2131623978;
			
			// aapt resource value: 0x7f13002b
			public const int basicos_nombre = 2131623979;
			
			// aapt resource value: 0x7f13002c
			public const int basicos_pais = 2131623980;
			
			// aapt resource value: 0x7f13002d
			public const int basicos_parcela = 2131623981;
			
			// aapt resource value: 0x7f13002e
			public const int basicos_poligono = 2131623982;
			
			// aapt resource value: 0x7f13002f
			public const int basicos_propietario = 2131623983;
			
			// aapt resource value: 0x7f130030
			public const int basicos_provincia = 2131623984;
			
			// aapt resource value: 0x7f130031
			public const int basicos_sociedad = 2131623985;
			
			// aapt resource value: 0x7f130033
			public const int bottomsheet_action_expand_halfway = 2131623987;
			
			// aapt resource value: 0x7f130032
			public const int bottom_sheet_behavior = 2131623986;
			
			// aapt resource value: 0x7f130034
			public const int calidadProvider_adjunto = 2131623988;
			
			// aapt resource value: 0x7f130035
			public const int calidadProvider_certificado = 2131623989;
			
			// aapt resource value: 0x7f130036
			public const int calidad_azufre = 2131623990;
			
			// aapt resource value: 0x7f130037
			public const int calidad_carbono = 2131623991;
			
			// aapt resource value: 0x7f130038
			public const int calidad_ceniza = 2131623992;
			
			// aapt resource value: 0x7f130039
			public const int calidad_cloro = 2131623993;
			
			// aapt resource value: 0x7f13003a
			public const int calidad_hidrogeno = 2131623994;
			
			// aapt resource value: 0x7f13003b
			public const int calidad_humedad = 2131623995;
			
			// aapt resource value: 0x7f13003c
			public const int calidad_nitrogeno = 2131623996;
			
			// aapt resource value: 0x7f13003d
			public const int calidad_oxigeno = 2131623997;
			
			// aapt resource value: 0x7f13003e
			public const int calidad_pci = 2131623998;
			
			// aapt resource value: 0x7f13003f
			public const int calidad_pcix = 2131623999;
			
			// aapt resource value: 0x7f130040
			public const int calidad_pcs = 2131624000;
			
			// aapt resource value: 0x7f130041
			public const int calidad_pcsx = 2131624001;
			
			// aapt resource value: 0x7f130042
			public const int calidad_title = 2131624002;
			
			// aapt resource value: 0x7f130043
			public const int calidad_volatiles = 2131624003;
			
			// aapt resource value: 0x7f130044
			public const int capture_auth = 2131624004;
			
			// aapt resource value: 0x7f130045
			public const int capture_auth_file = 2131624005;
			
			// aapt resource value: 0x7f130046
			public const int capture_camera = 2131624006;
			
			// aapt resource value: 0x7f130047
			public const int capture_file = 2131624007;
			
			// aapt resource value: 0x7f130048
			public const int capture_gallery = 2131624008;
			
			// aapt resource value: 0x7f130049
			public const int capture_no_app = 2131624009;
			
			// aapt resource value: 0x7f13004a
			public const int capture_no_recorder_App = 2131624010;
			
			// aapt resource value: 0x7f13004b
			public const int capture_photo = 2131624011;
			
			// aapt resource value: 0x7f13004c
			public const int capture_video = 2131624012;
			
			// aapt resource value: 0x7f13004d
			public const int character_counter_content_description = 2131624013;
			
			// aapt resource value: 0x7f13004e
			public const int character_counter_overflowed_content_description = 2131624014;
			
			// aapt resource value: 0x7f13004f
			public const int character_counter_pattern = 2131624015;
			
			// aapt resource value: 0x7f130051
			public const int check_camino = 2131624017;
			
			// aapt resource value: 0x7f130052
			public const int check_carretera = 2131624018;
			
			// aapt resource value: 0x7f130053
			public const int check_comunidad = 2131624019;
			
			// aapt resource value: 0x7f130054
			public const int check_cultivo = 2131624020;
			
			// aapt resource value: 0x7f130055
			public const int check_empacador = 2131624021;
			
			// aapt resource value: 0x7f130056
			public const int check_grupo_cultivo = 2131624022;
			
			// aapt resource value: 0x7f130057
			public const int check_inspection_mandatory = 2131624023;
			
			// aapt resource value: 0x7f130058
			public const int check_name = 2131624024;
			
			// aapt resource value: 0x7f130050
			public const int check_NIF = 2131624016;
			
			// aapt resource value: 0x7f130059
			public const int check_pais = 2131624025;
			
			// aapt resource value: 0x7f13005a
			public const int check_parcela = 2131624026;
			
			// aapt resource value: 0x7f13005b
			public const int check_peso = 2131624027;
			
			// aapt resource value: 0x7f13005c
			public const int check_poligono = 2131624028;
			
			// aapt resource value: 0x7f13005d
			public const int check_propietario = 2131624029;
			
			// aapt resource value: 0x7f13005e
			public const int check_provincia = 2131624030;
			
			// aapt resource value: 0x7f13005f
			public const int check_signs = 2131624031;
			
			// aapt resource value: 0x7f130060
			public const int check_tipo_paca = 2131624032;
			
			// aapt resource value: 0x7f130061
			public const int check_trasiegos = 2131624033;
			
			// aapt resource value: 0x7f130062
			public const int check_utm = 2131624034;
			
			// aapt resource value: 0x7f130063
			public const int check_utm_x = 2131624035;
			
			// aapt resource value: 0x7f130064
			public const int check_utm_y = 2131624036;
			
			// aapt resource value: 0x7f130065
			public const int check_vendedor = 2131624037;
			
			// aapt resource value: 0x7f130066
			public const int check_zona_urbana = 2131624038;
			
			// aapt resource value: 0x7f130067
			public const int chip_text = 2131624039;
			
			// aapt resource value: 0x7f130068
			public const int clear_text_end_icon_content_description = 2131624040;
			
			// aapt resource value: 0x7f130069
			public const int close = 2131624041;
			
			// aapt resource value: 0x7f13006a
			public const int column_almacen = 2131624042;
			
			// aapt resource value: 0x7f13006b
			public const int column_biomsa = 2131624043;
			
			// aapt resource value: 0x7f13006c
			public const int column_company = 2131624044;
			
			// aapt resource value: 0x7f13006d
			public const int column_create = 2131624045;
			
			// aapt resource value: 0x7f13006e
			public const int column_destino = 2131624046;
			
			// aapt resource value: 0x7f13006f
			public const int column_municipio = 2131624047;
			
			// aapt resource value: 0x7f130070
			public const int column_pacas = 2131624048;
			
			// aapt resource value: 0x7f130071
			public const int column_pajera = 2131624049;
			
			// aapt resource value: 0x7f130072
			public const int column_paquete = 2131624050;
			
			// aapt resource value: 0x7f130073
			public const int column_paquetes = 2131624051;
			
			// aapt resource value: 0x7f130074
			public const int column_prevencion = 2131624052;
			
			// aapt resource value: 0x7f130075
			public const int column_provincia = 2131624053;
			
			// aapt resource value: 0x7f130076
			public const int column_revision = 2131624054;
			
			// aapt resource value: 0x7f130077
			public const int column_status = 2131624055;
			
			// aapt resource value: 0x7f130078
			public const int column_ticket = 2131624056;
			
			// aapt resource value: 0x7f130079
			public const int column_tn = 2131624057;
			
			// aapt resource value: 0x7f13007a
			public const int common_google_play_services_enable_button = 2131624058;
			
			// aapt resource value: 0x7f13007b
			public const int common_google_play_services_enable_text = 2131624059;
			
			// aapt resource value: 0x7f13007c
			public const int common_google_play_services_enable_title = 2131624060;
			
			// aapt resource value: 0x7f13007d
			public const int common_google_play_services_install_button = 2131624061;
			
			// aapt resource value: 0x7f13007e
			public const int common_google_play_services_install_text = 2131624062;
			
			// aapt resource value: 0x7f13007f
			public const int common_google_play_services_install_title = 2131624063;
			
			// aapt resource value: 0x7f130080
			public const int common_google_play_services_notification_channel_name = 2131624064;
			
			// aapt resource value: 0x7f130081
			public const int common_google_play_services_notification_ticker = 2131624065;
			
			// aapt resource value: 0x7f130082
			public const int common_google_play_services_unknown_issue = 2131624066;
			
			// aapt resource value: 0x7f130083
			public const int common_google_play_services_unsupported_text = 2131624067;
			
			// aapt resource value: 0x7f130084
			public const int common_google_play_services_update_button = 2131624068;
			
			// aapt resource value: 0x7f130085
			public const int common_google_play_services_update_text = 2131624069;
			
			// aapt resource value: 0x7f130086
			public const int common_google_play_services_update_title = 2131624070;
			
			// aapt resource value: 0x7f130087
			public const int common_google_play_services_updating_text = 2131624071;
			
			// aapt resource value: 0x7f130088
			public const int common_google_play_services_wear_update_text = 2131624072;
			
			// aapt resource value: 0x7f130089
			public const int common_open_on_phone = 2131624073;
			
			// aapt resource value: 0x7f13008a
			public const int common_signin_button_text = 2131624074;
			
			// aapt resource value: 0x7f13008b
			public const int common_signin_button_text_long = 2131624075;
			
			// aapt resource value: 0x7f13008c
			public const int copy_toast_msg = 2131624076;
			
			// aapt resource value: 0x7f13008d
			public const int day = 2131624077;
			
			// aapt resource value: 0x7f13008e
			public const int delete = 2131624078;
			
			// aapt resource value: 0x7f13008f
			public const int dibujo_cancel = 2131624079;
			
			// aapt resource value: 0x7f130090
			public const int dibujo_empty = 2131624080;
			
			// aapt resource value: 0x7f130091
			public const int dibujo_empty_row = 2131624081;
			
			// aapt resource value: 0x7f130092
			public const int dibujo_height = 2131624082;
			
			// aapt resource value: 0x7f130093
			public const int dibujo_more_rows = 2131624083;
			
			// aapt resource value: 0x7f130094
			public const int dibujo_row = 2131624084;
			
			// aapt resource value: 0x7f130095
			public const int dibujo_rows = 2131624085;
			
			// aapt resource value: 0x7f130096
			public const int dibujo_save = 2131624086;
			
			// aapt resource value: 0x7f130097
			public const int dibujo_title = 2131624087;
			
			// aapt resource value: 0x7f130098
			public const int dibujo_title_onlyread = 2131624088;
			
			// aapt resource value: 0x7f130099
			public const int dibujo_total = 2131624089;
			
			// aapt resource value: 0x7f13009a
			public const int dibujo_width = 2131624090;
			
			// aapt resource value: 0x7f13009b
			public const int dni = 2131624091;
			
			// aapt resource value: 0x7f13009c
			public const int docs_accesibilidad = 2131624092;
			
			// aapt resource value: 0x7f13009d
			public const int docs_accesibilidad_bueno = 2131624093;
			
			// aapt resource value: 0x7f13009e
			public const int docs_accesibilidad_malo = 2131624094;
			
			// aapt resource value: 0x7f13009f
			public const int docs_accesibilidad_read = 2131624095;
			
			// aapt resource value: 0x7f1300a0
			public const int docs_accesibilidad_regular = 2131624096;
			
			// aapt resource value: 0x7f1300a1
			public const int docs_adjuntar = 2131624097;
			
			// aapt resource value: 0x7f1300a2
			public const int docs_adjuntar_audio = 2131624098;
			
			// aapt resource value: 0x7f1300a3
			public const int docs_adjuntar_dibujar = 2131624099;
			
			// aapt resource value: 0x7f1300a4
			public const int docs_adjuntar_doc = 2131624100;
			
			// aapt resource value: 0x7f1300a5
			public const int docs_adjuntar_foto = 2131624101;
			
			// aapt resource value: 0x7f1300a6
			public const int docs_adjuntar_historic = 2131624102;
			
			// aapt resource value: 0x7f1300a7
			public const int docs_adjuntar_video = 2131624103;
			
			// aapt resource value: 0x7f1300a8
			public const int docs_camino = 2131624104;
			
			// aapt resource value: 0x7f1300a9
			public const int docs_camino_paralela = 2131624105;
			
			// aapt resource value: 0x7f1300aa
			public const int docs_camino_perpendicular = 2131624106;
			
			// aapt resource value: 0x7f1300ab
			public const int docs_camino_read = 2131624107;
			
			// aapt resource value: 0x7f1300ac
			public const int docs_comentario = 2131624108;
			
			// aapt resource value: 0x7f1300ad
			public const int docs_estabilidad = 2131624109;
			
			// aapt resource value: 0x7f1300ae
			public const int docs_estabilidad_escala = 2131624110;
			
			// aapt resource value: 0x7f1300af
			public const int docs_estabilidad_read = 2131624111;
			
			// aapt resource value: 0x7f1300b0
			public const int docs_historico = 2131624112;
			
			// aapt resource value: 0x7f1300b1
			public const int docs_inundable = 2131624113;
			
			// aapt resource value: 0x7f1300b2
			public const int docs_inundable_no = 2131624114;
			
			// aapt resource value: 0x7f1300b3
			public const int docs_inundable_read = 2131624115;
			
			// aapt resource value: 0x7f1300b4
			public const int docs_inundable_si = 2131624116;
			
			// aapt resource value: 0x7f1300b5
			public const int docs_mandatory = 2131624117;
			
			// aapt resource value: 0x7f1300b6
			public const int docs_name_audio = 2131624118;
			
			// aapt resource value: 0x7f1300b7
			public const int docs_name_dibujar = 2131624119;
			
			// aapt resource value: 0x7f1300b8
			public const int docs_name_doc = 2131624120;
			
			// aapt resource value: 0x7f1300b9
			public const int docs_name_foto = 2131624121;
			
			// aapt resource value: 0x7f1300ba
			public const int docs_name_video = 2131624122;
			
			// aapt resource value: 0x7f1300bb
			public const int docs_no_historico = 2131624123;
			
			// aapt resource value: 0x7f1300bc
			public const int docs_open_inpection = 2131624124;
			
			// aapt resource value: 0x7f1300bd
			public const int docs_paso = 2131624125;
			
			// aapt resource value: 0x7f1300be
			public const int docs_paso_no = 2131624126;
			
			// aapt resource value: 0x7f1300bf
			public const int docs_paso_read = 2131624127;
			
			// aapt resource value: 0x7f1300c0
			public const int docs_paso_si = 2131624128;
			
			// aapt resource value: 0x7f1300c1
			public const int docs_zone = 2131624129;
			
			// aapt resource value: 0x7f1300c2
			public const int documentacion = 2131624130;
			
			// aapt resource value: 0x7f1300c3
			public const int domicile = 2131624131;
			
			// aapt resource value: 0x7f1300c4
			public const int edit = 2131624132;
			
			// aapt resource value: 0x7f1300c5
			public const int error_catastro = 2131624133;
			
			// aapt resource value: 0x7f1300c6
			public const int error_icon_content_description = 2131624134;
			
			// aapt resource value: 0x7f1300c7
			public const int export_and_delete = 2131624135;
			
			// aapt resource value: 0x7f1300c8
			public const int export_delete_message = 2131624136;
			
			// aapt resource value: 0x7f1300c9
			public const int export_file_succes_message = 2131624137;
			
			// aapt resource value: 0x7f1300ca
			public const int exposed_dropdown_menu_content_description = 2131624138;
			
			// aapt resource value: 0x7f1300cb
			public const int fab_transformation_scrim_behavior = 2131624139;
			
			// aapt resource value: 0x7f1300cc
			public const int fab_transformation_sheet_behavior = 2131624140;
			
			// aapt resource value: 0x7f1300cd
			public const int fallback_menu_item_copy_link = 2131624141;
			
			// aapt resource value: 0x7f1300ce
			public const int fallback_menu_item_open_in_browser = 2131624142;
			
			// aapt resource value: 0x7f1300cf
			public const int fallback_menu_item_share_link = 2131624143;
			
			// aapt resource value: 0x7f1300d0
			public const int filter_date_format = 2131624144;
			
			// aapt resource value: 0x7f1300d1
			public const int firmas_adjuntar = 2131624145;
			
			// aapt resource value: 0x7f1300d2
			public const int firmas_adjuntar_info = 2131624146;
			
			// aapt resource value: 0x7f1300d3
			public const int firmas_autorizacion = 2131624147;
			
			// aapt resource value: 0x7f1300d4
			public const int firmas_date = 2131624148;
			
			// aapt resource value: 0x7f1300d5
			public const int firmas_name = 2131624149;
			
			// aapt resource value: 0x7f1300d6
			public const int firmas_new_document = 2131624150;
			
			// aapt resource value: 0x7f1300d7
			public const int firmas_sign = 2131624151;
			
			// aapt resource value: 0x7f1300d8
			public const int firmas_surname = 2131624152;
			
			// aapt resource value: 0x7f1300d9
			public const int firmas_tecnico = 2131624153;
			
			// aapt resource value: 0x7f1300da
			public const int firmas_text = 2131624154;
			
			// aapt resource value: 0x7f1300db
			public const int firmas_text_2 = 2131624155;
			
			// aapt resource value: 0x7f1300dc
			public const int firmas_vendedor = 2131624156;
			
			// aapt resource value: 0x7f1300dd
			public const int generic_error = 2131624157;
			
			// aapt resource value: 0x7f1300de
			public const int gps_working = 2131624158;
			
			// aapt resource value: 0x7f1300df
			public const int group_basicos = 2131624159;
			
			// aapt resource value: 0x7f1300e0
			public const int group_docs = 2131624160;
			
			// aapt resource value: 0x7f1300e1
			public const int group_firmas = 2131624161;
			
			// aapt resource value: 0x7f1300e2
			public const int group_pajeras = 2131624162;
			
			// aapt resource value: 0x7f1300e3
			public const int group_quality = 2131624163;
			
			// aapt resource value: 0x7f1300e4
			public const int group_subpajeras = 2131624164;
			
			// aapt resource value: 0x7f1300e5
			public const int header_documento = 2131624165;
			
			// aapt resource value: 0x7f1300e6
			public const int header_fecha = 2131624166;
			
			// aapt resource value: 0x7f1300e7
			public const int header_planta = 2131624167;
			
			// aapt resource value: 0x7f1300e8
			public const int hello = 2131624168;
			
			// aapt resource value: 0x7f1300e9
			public const int hide_bottom_view_on_scroll_behavior = 2131624169;
			
			// aapt resource value: 0x7f1300ea
			public const int historic_inspection_title = 2131624170;
			
			// aapt resource value: 0x7f1300eb
			public const int host_error = 2131624171;
			
			// aapt resource value: 0x7f1300ec
			public const int icon_content_description = 2131624172;
			
			// aapt resource value: 0x7f1300ed
			public const int init_session = 2131624173;
			
			// aapt resource value: 0x7f1300ee
			public const int inspection_added = 2131624174;
			
			// aapt resource value: 0x7f1300ef
			public const int inspection_ask = 2131624175;
			
			// aapt resource value: 0x7f1300f0
			public const int inspection_ask_no = 2131624176;
			
			// aapt resource value: 0x7f1300f1
			public const int inspection_ask_yes = 2131624177;
			
			// aapt resource value: 0x7f1300f2
			public const int inspection_exit = 2131624178;
			
			// aapt resource value: 0x7f1300f3
			public const int inspection_exit_ask = 2131624179;
			
			// aapt resource value: 0x7f1300f4
			public const int inspection_saved = 2131624180;
			
			// aapt resource value: 0x7f1300f5
			public const int inspection_title = 2131624181;
			
			// aapt resource value: 0x7f1300f6
			public const int item_view_role_description = 2131624182;
			
			// aapt resource value: 0x7f1300f7
			public const int last_update = 2131624183;
			
			// aapt resource value: 0x7f1300f8
			public const int library_name = 2131624184;
			
			// aapt resource value: 0x7f1300f9
			public const int listedittext_cancel = 2131624185;
			
			// aapt resource value: 0x7f1300fa
			public const int listedittext_search_hint = 2131624186;
			
			// aapt resource value: 0x7f1300fb
			public const int login_401 = 2131624187;
			
			// aapt resource value: 0x7f1300fc
			public const int login_error = 2131624188;
			
			// aapt resource value: 0x7f1300fd
			public const int map_ruta = 2131624189;
			
			// aapt resource value: 0x7f1300fe
			public const int material_clock_display_divider = 2131624190;
			
			// aapt resource value: 0x7f1300ff
			public const int material_clock_toggle_content_description = 2131624191;
			
			// aapt resource value: 0x7f130100
			public const int material_hour_selection = 2131624192;
			
			// aapt resource value: 0x7f130101
			public const int material_hour_suffix = 2131624193;
			
			// aapt resource value: 0x7f130102
			public const int material_minute_selection = 2131624194;
			
			// aapt resource value: 0x7f130103
			public const int material_minute_suffix = 2131624195;
			
			// aapt resource value: 0x7f130104
			public const int material_motion_easing_accelerated = 2131624196;
			
			// aapt resource value: 0x7f130105
			public const int material_motion_easing_decelerated = 2131624197;
			
			// aapt resource value: 0x7f130106
			public const int material_motion_easing_emphasized = 2131624198;
			
			// aapt resource value: 0x7f130107
			public const int material_motion_easing_linear = 2131624199;
			
			// aapt resource value: 0x7f130108
			public const int material_motion_easing_standard = 2131624200;
			
			// aapt resource value: 0x7f130109
			public const int material_slider_range_end = 2131624201;
			
			// aapt resource value: 0x7f13010a
			public const int material_slider_range_start = 2131624202;
			
			// aapt resource value: 0x7f13010b
			public const int material_timepicker_am = 2131624203;
			
			// aapt resource value: 0x7f13010c
			public const int material_timepicker_clock_mode_description = 2131624204;
			
			// aapt resource value: 0x7f13010d
			public const int material_timepicker_hour = 2131624205;
			
			// aapt resource value: 0x7f13010e
			public const int material_timepicker_minute = 2131624206;
			
			// aapt resource value: 0x7f13010f
			public const int material_timepicker_pm = 2131624207;
			
			// aapt resource value: 0x7f130110
			public const int material_timepicker_select_time = 2131624208;
			
			// aapt resource value: 0x7f130111
			public const int material_timepicker_text_input_mode_description = 2131624209;
			
			// aapt resource value: 0x7f130112
			public const int month = 2131624210;
			
			// aapt resource value: 0x7f130113
			public const int msg_accept = 2131624211;
			
			// aapt resource value: 0x7f130114
			public const int msg_cancel = 2131624212;
			
			// aapt resource value: 0x7f130115
			public const int msg_continue = 2131624213;
			
			// aapt resource value: 0x7f130116
			public const int msg_copy = 2131624214;
			
			// aapt resource value: 0x7f130117
			public const int msg_ok = 2131624215;
			
			// aapt resource value: 0x7f130118
			public const int msg_retry = 2131624216;
			
			// aapt resource value: 0x7f130119
			public const int mtrl_badge_numberless_content_description = 2131624217;
			
			// aapt resource value: 0x7f13011a
			public const int mtrl_chip_close_icon_content_description = 2131624218;
			
			// aapt resource value: 0x7f13011b
			public const int mtrl_exceed_max_badge_number_content_description = 2131624219;
			
			// aapt resource value: 0x7f13011c
			public const int mtrl_exceed_max_badge_number_suffix = 2131624220;
			
			// aapt resource value: 0x7f13011d
			public const int mtrl_picker_a11y_next_month = 2131624221;
			
			// aapt resource value: 0x7f13011e
			public const int mtrl_picker_a11y_prev_month = 2131624222;
			
			// aapt resource value: 0x7f13011f
			public const int mtrl_picker_announce_current_selection = 2131624223;
			
			// aapt resource value: 0x7f130120
			public const int mtrl_picker_cancel = 2131624224;
			
			// aapt resource value: 0x7f130121
			public const int mtrl_picker_confirm = 2131624225;
			
			// aapt resource value: 0x7f130122
			public const int mtrl_picker_date_header_selected = 2131624226;
			
			// aapt resource value: 0x7f130123
			public const int mtrl_picker_date_header_title = 2131624227;
			
			// aapt resource value: 0x7f130124
			public const int mtrl_picker_date_header_unselected = 2131624228;
			
			// aapt resource value: 0x7f130125
			public const int mtrl_picker_day_of_week_column_header = 2131624229;
			
			// aapt resource value: 0x7f130126
			public const int mtrl_picker_invalid_format = 2131624230;
			
			// aapt resource value: 0x7f130127
			public const int mtrl_picker_invalid_format_example = 2131624231;
			
			// aapt resource value: 0x7f130128
			public const int mtrl_picker_invalid_format_use = 2131624232;
			
			// aapt resource value: 0x7f130129
			public const int mtrl_picker_invalid_range = 2131624233;
			
			// aapt resource value: 0x7f13012a
			public const int mtrl_picker_navigate_to_year_description = 2131624234;
			
			// aapt resource value: 0x7f13012b
			public const int mtrl_picker_out_of_range = 2131624235;
			
			// aapt resource value: 0x7f13012c
			public const int mtrl_picker_range_header_only_end_selected = 2131624236;
			
			// aapt resource value: 0x7f13012d
			public const int mtrl_picker_range_header_only_start_selected = 2131624237;
			
			// aapt resource value: 0x7f13012e
			public const int mtrl_picker_range_header_selected = 2131624238;
			
			// aapt resource value: 0x7f13012f
			public const int mtrl_picker_range_header_title = 2131624239;
			
			// aapt resource value: 0x7f130130
			public const int mtrl_picker_range_header_unselected = 2131624240;
			
			// aapt resource value: 0x7f130131
			public const int mtrl_picker_save = 2131624241;
			
			// aapt resource value: 0x7f130132
			public const int mtrl_picker_text_input_date_hint = 2131624242;
			
			// aapt resource value: 0x7f130133
			public const int mtrl_picker_text_input_date_range_end_hint = 2131624243;
			
			// aapt resource value: 0x7f130134
			public const int mtrl_picker_text_input_date_range_start_hint = 2131624244;
			
			// aapt resource value: 0x7f130135
			public const int mtrl_picker_text_input_day_abbr = 2131624245;
			
			// aapt resource value: 0x7f130136
			public const int mtrl_picker_text_input_month_abbr = 2131624246;
			
			// aapt resource value: 0x7f130137
			public const int mtrl_picker_text_input_year_abbr = 2131624247;
			
			// aapt resource value: 0x7f130138
			public const int mtrl_picker_toggle_to_calendar_input_mode = 2131624248;
			
			// aapt resource value: 0x7f130139
			public const int mtrl_picker_toggle_to_day_selection = 2131624249;
			
			// aapt resource value: 0x7f13013a
			public const int mtrl_picker_toggle_to_text_input_mode = 2131624250;
			
			// aapt resource value: 0x7f13013b
			public const int mtrl_picker_toggle_to_year_selection = 2131624251;
			
			// aapt resource value: 0x7f13013c
			public const int municipality = 2131624252;
			
			// aapt resource value: 0x7f13013d
			public const int name = 2131624253;
			
			// aapt resource value: 0x7f13013e
			public const int new_store = 2131624254;
			
			// aapt resource value: 0x7f13013f
			public const int no_connection = 2131624255;
			
			// aapt resource value: 0x7f130140
			public const int no_permission = 2131624256;
			
			// aapt resource value: 0x7f130141
			public const int operador_multiply = 2131624257;
			
			// aapt resource value: 0x7f130142
			public const int operador_nothing = 2131624258;
			
			// aapt resource value: 0x7f130143
			public const int operador_substract = 2131624259;
			
			// aapt resource value: 0x7f130144
			public const int operador_sum = 2131624260;
			
			// aapt resource value: 0x7f130145
			public const int owner_data = 2131624261;
			
			// aapt resource value: 0x7f130146
			public const int pajeras_alquilada = 2131624262;
			
			// aapt resource value: 0x7f130147
			public const int pajeras_asfaltada = 2131624263;
			
			// aapt resource value: 0x7f130148
			public const int pajeras_camino = 2131624264;
			
			// aapt resource value: 0x7f130149
			public const int pajeras_carretera = 2131624265;
			
			// aapt resource value: 0x7f13014a
			public const int pajeras_colindante = 2131624266;
			
			// aapt resource value: 0x7f13014b
			public const int pajeras_distance_km = 2131624267;
			
			// aapt resource value: 0x7f13014c
			public const int pajeras_ferrocarril = 2131624268;
			
			// aapt resource value: 0x7f13014d
			public const int pajeras_pista = 2131624269;
			
			// aapt resource value: 0x7f13014e
			public const int pajeras_rapida = 2131624270;
			
			// aapt resource value: 0x7f13014f
			public const int pajeras_senda = 2131624271;
			
			// aapt resource value: 0x7f130150
			public const int pajeras_superficie = 2131624272;
			
			// aapt resource value: 0x7f130151
			public const int pajeras_urbana = 2131624273;
			
			// aapt resource value: 0x7f130152
			public const int pajeras_utilizada = 2131624274;
			
			// aapt resource value: 0x7f130153
			public const int password = 2131624275;
			
			// aapt resource value: 0x7f130154
			public const int password_hint = 2131624276;
			
			// aapt resource value: 0x7f130155
			public const int password_toggle_content_description = 2131624277;
			
			// aapt resource value: 0x7f130156
			public const int path_password_eye = 2131624278;
			
			// aapt resource value: 0x7f130157
			public const int path_password_eye_mask_strike_through = 2131624279;
			
			// aapt resource value: 0x7f130158
			public const int path_password_eye_mask_visible = 2131624280;
			
			// aapt resource value: 0x7f130159
			public const int path_password_strike_through = 2131624281;
			
			// aapt resource value: 0x7f13015a
			public const int phone = 2131624282;
			
			// aapt resource value: 0x7f13015b
			public const int plant_briviesca = 2131624283;
			
			// aapt resource value: 0x7f130161
			public const int plants = 2131624289;
			
			// aapt resource value: 0x7f13015c
			public const int plant_briviesca_location = 2131624284;
			
			// aapt resource value: 0x7f13015d
			public const int plant_miajadas = 2131624285;
			
			// aapt resource value: 0x7f13015e
			public const int plant_miajadas_location = 2131624286;
			
			// aapt resource value: 0x7f13015f
			public const int plant_sanguesa = 2131624287;
			
			// aapt resource value: 0x7f130160
			public const int plant_sanguesa_location = 2131624288;
			
			// aapt resource value: 0x7f130162
			public const int prevention_alta = 2131624290;
			
			// aapt resource value: 0x7f130163
			public const int prevention_baja = 2131624291;
			
			// aapt resource value: 0x7f130164
			public const int prevention_media = 2131624292;
			
			// aapt resource value: 0x7f130165
			public const int preview = 2131624293;
			
			// aapt resource value: 0x7f130166
			public const int print_copy = 2131624294;
			
			// aapt resource value: 0x7f130167
			public const int print_error = 2131624295;
			
			// aapt resource value: 0x7f130168
			public const int print_ok = 2131624296;
			
			// aapt resource value: 0x7f130169
			public const int print_only_error = 2131624297;
			
			// aapt resource value: 0x7f13016a
			public const int progress_actualizar_actualizando_informacion = 2131624298;
			
			// aapt resource value: 0x7f13016b
			public const int progress_actualizar_proceso_largo = 2131624299;
			
			// aapt resource value: 0x7f13016c
			public const int progress_default_message = 2131624300;
			
			// aapt resource value: 0x7f13016d
			public const int progress_print_message = 2131624301;
			
			// aapt resource value: 0x7f13016e
			public const int progress_print_proceso_largo = 2131624302;
			
			// aapt resource value: 0x7f13016f
			public const int progress_print_sincronizando_informacion = 2131624303;
			
			// aapt resource value: 0x7f130170
			public const int progress_sync_proceso_largo = 2131624304;
			
			// aapt resource value: 0x7f130171
			public const int progress_sync_sincronizando_informacion = 2131624305;
			
			// aapt resource value: 0x7f130173
			public const int providers_text = 2131624307;
			
			// aapt resource value: 0x7f130172
			public const int provider_data = 2131624306;
			
			// aapt resource value: 0x7f130174
			public const int save = 2131624308;
			
			// aapt resource value: 0x7f130175
			public const int search_hint = 2131624309;
			
			// aapt resource value: 0x7f130176
			public const int search_menu_title = 2131624310;
			
			// aapt resource value: 0x7f130177
			public const int search_providers_hint = 2131624311;
			
			// aapt resource value: 0x7f130178
			public const int search_trasiegos_hint = 2131624312;
			
			// aapt resource value: 0x7f130179
			public const int sign_data = 2131624313;
			
			// aapt resource value: 0x7f13017a
			public const int sign_person = 2131624314;
			
			// aapt resource value: 0x7f13017b
			public const int sign_place = 2131624315;
			
			// aapt resource value: 0x7f13017c
			public const int status = 2131624316;
			
			// aapt resource value: 0x7f13017d
			public const int status_active = 2131624317;
			
			// aapt resource value: 0x7f13017e
			public const int status_all = 2131624318;
			
			// aapt resource value: 0x7f13017f
			public const int status_bar_notification_info_overflow = 2131624319;
			
			// aapt resource value: 0x7f130180
			public const int status_finish = 2131624320;
			
			// aapt resource value: 0x7f130181
			public const int status_pending = 2131624321;
			
			// aapt resource value: 0x7f130182
			public const int store_pdf_error = 2131624322;
			
			// aapt resource value: 0x7f130183
			public const int stores_text = 2131624323;
			
			// aapt resource value: 0x7f130184
			public const int subpajeras_alturas = 2131624324;
			
			// aapt resource value: 0x7f130185
			public const int subpajeras_center = 2131624325;
			
			// aapt resource value: 0x7f130186
			public const int subpajeras_cultivo = 2131624326;
			
			// aapt resource value: 0x7f130187
			public const int subpajeras_empacador = 2131624327;
			
			// aapt resource value: 0x7f130188
			public const int subpajeras_grupo = 2131624328;
			
			// aapt resource value: 0x7f130189
			public const int subpajeras_humedad_media = 2131624329;
			
			// aapt resource value: 0x7f13018a
			public const int subpajeras_left = 2131624330;
			
			// aapt resource value: 0x7f13018b
			public const int subpajeras_mediciones = 2131624331;
			
			// aapt resource value: 0x7f13018c
			public const int subpajeras_more_paquetes = 2131624332;
			
			// aapt resource value: 0x7f13018d
			public const int subpajeras_name = 2131624333;
			
			// aapt resource value: 0x7f13018e
			public const int subpajeras_new = 2131624334;
			
			// aapt resource value: 0x7f13018f
			public const int subpajeras_numero_paquetes = 2131624335;
			
			// aapt resource value: 0x7f130190
			public const int subpajeras_paquete_name = 2131624336;
			
			// aapt resource value: 0x7f130191
			public const int subpajeras_peso = 2131624337;
			
			// aapt resource value: 0x7f130192
			public const int subpajeras_right = 2131624338;
			
			// aapt resource value: 0x7f130193
			public const int subpajeras_tipo_paquete = 2131624339;
			
			// aapt resource value: 0x7f130194
			public const int subpajeras_tn = 2131624340;
			
			// aapt resource value: 0x7f130195
			public const int sync_ok = 2131624341;
			
			// aapt resource value: 0x7f130196
			public const int sync_ok_button = 2131624342;
			
			// aapt resource value: 0x7f130197
			public const int synchronize = 2131624343;
			
			// aapt resource value: 0x7f130198
			public const int synchronize_no_pending = 2131624344;
			
			// aapt resource value: 0x7f130199
			public const int synchronize_pending = 2131624345;
			
			// aapt resource value: 0x7f13019a
			public const int trasiegos = 2131624346;
			
			// aapt resource value: 0x7f13019b
			public const int trasiegos_biomasa = 2131624347;
			
			// aapt resource value: 0x7f13019c
			public const int trasiegos_cambiados = 2131624348;
			
			// aapt resource value: 0x7f13019d
			public const int trasiegos_cambiar = 2131624349;
			
			// aapt resource value: 0x7f13019e
			public const int trasiegos_chofer = 2131624350;
			
			// aapt resource value: 0x7f13019f
			public const int trasiegos_completar = 2131624351;
			
			// aapt resource value: 0x7f1301a0
			public const int trasiegos_completo = 2131624352;
			
			// aapt resource value: 0x7f1301a1
			public const int trasiegos_descargas = 2131624353;
			
			// aapt resource value: 0x7f1301a2
			public const int trasiegos_destino = 2131624354;
			
			// aapt resource value: 0x7f1301a3
			public const int trasiegos_empresa = 2131624355;
			
			// aapt resource value: 0x7f1301a4
			public const int trasiegos_finish_ok = 2131624356;
			
			// aapt resource value: 0x7f1301a5
			public const int trasiegos_finish_ok_no_print = 2131624357;
			
			// aapt resource value: 0x7f1301a6
			public const int trasiegos_gruista = 2131624358;
			
			// aapt resource value: 0x7f1301a7
			public const int trasiegos_humedad = 2131624359;
			
			// aapt resource value: 0x7f1301a8
			public const int trasiegos_maquinista = 2131624360;
			
			// aapt resource value: 0x7f1301a9
			public const int trasiegos_matricula = 2131624361;
			
			// aapt resource value: 0x7f1301aa
			public const int trasiegos_mercancia = 2131624362;
			
			// aapt resource value: 0x7f1301ab
			public const int trasiegos_origen = 2131624363;
			
			// aapt resource value: 0x7f1301ac
			public const int trasiegos_pacas = 2131624364;
			
			// aapt resource value: 0x7f1301ad
			public const int trasiegos_paquete = 2131624365;
			
			// aapt resource value: 0x7f1301ae
			public const int trasiegos_pesokg = 2131624366;
			
			// aapt resource value: 0x7f1301af
			public const int trasiegos_pesotm = 2131624367;
			
			// aapt resource value: 0x7f1301b0
			public const int trasiegos_print = 2131624368;
			
			// aapt resource value: 0x7f1301b1
			public const int trasiegos_proveedor = 2131624369;
			
			// aapt resource value: 0x7f1301b2
			public const int trasiegos_recolocados = 2131624370;
			
			// aapt resource value: 0x7f1301b3
			public const int trasiegos_recolocar = 2131624371;
			
			// aapt resource value: 0x7f1301b4
			public const int trasiegos_save = 2131624372;
			
			// aapt resource value: 0x7f1301b5
			public const int trasiegos_text = 2131624373;
			
			// aapt resource value: 0x7f1301b6
			public const int trasiegos_tipo_descarga = 2131624374;
			
			// aapt resource value: 0x7f1301b7
			public const int trasiegos_tipos = 2131624375;
			
			// aapt resource value: 0x7f1301b8
			public const int trasiegos_title = 2131624376;
			
			// aapt resource value: 0x7f1301b9
			public const int update_ok = 2131624377;
			
			// aapt resource value: 0x7f1301ba
			public const int update_ok_button = 2131624378;
			
			// aapt resource value: 0x7f1301bb
			public const int user_text = 2131624379;
			
			// aapt resource value: 0x7f1301bc
			public const int username = 2131624380;
			
			// aapt resource value: 0x7f1301bd
			public const int username_hint = 2131624381;
			
			// aapt resource value: 0x7f1301be
			public const int year = 2131624382;
			
			// aapt resource value: 0x7f0e01bf
			public const int check_planta = 2131624383;
			
			// aapt resource value: 0x7f0e01c0
			public const int empty = 2131624384;
			
			// aapt resource value: 0x7f0e01c1
			public const int general_firma_valor = 2131624385;
			
			// aapt resource value: 0x7f0e01c2
			public const int menu_logout = 2131624386;
			
			// aapt resource value: 0x7f0e01c3
			public const int salesman_sign = 2131624387;
			
			// aapt resource value: 0x7f0e01c4
			public const int parcela_not_found = 2131624388;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
