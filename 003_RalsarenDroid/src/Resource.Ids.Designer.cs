#pragma warning disable 1591
// The app's resource ids that the other Resource*.Designer.cs fragments lack (ids, layouts,
// drawables, colours, mipmaps, dimensions, attributes, styleables), hand-kept in aapt style for
// the files under Resources/. Values written as numbers in StoresFragment keep those numbers.

namespace Ralsaren.Droid
{
	public partial class Resource
	{
		public partial class Attribute
		{
			// aapt resource value: 0x7F0303B0
			public const int maxWidth = 2130903984;

			// aapt resource value: 0x7F0303B1
			public const int minWidth = 2130903985;

			// aapt resource value: 0x7F0303B2
			public const int penColor = 2130903986;

			// aapt resource value: 0x7F0303B3
			public const int velocityFilterWeight = 2130903987;
		}

		public partial class Color
		{
			// aapt resource value: 0x7F050100
			public const int activeStatus = 2131034368;

			// aapt resource value: 0x7F050101
			public const int app_gray = 2131034369;

			// aapt resource value: 0x7F050102
			public const int black = 2131034370;

			// aapt resource value: 0x7F050103
			public const int color_4 = 2131034371;

			// aapt resource value: 0x7F050104
			public const int color_gray_4 = 2131034372;

			// aapt resource value: 0x7F050105
			public const int colorBlack = 2131034373;

			// aapt resource value: 0x7F0500F0
			public const int colorColumn = 2131034352;

			// aapt resource value: 0x7F0500F5
			public const int colorLight = 2131034357;

			// aapt resource value: 0x7F0500F4
			public const int colorMenu = 2131034356;

			// aapt resource value: 0x7F050032
			public const int colorPrimary = 2131034162;

			// aapt resource value: 0x7F050106
			public const int finishStatus = 2131034374;

			// aapt resource value: 0x7F050107
			public const int gray = 2131034375;

			// aapt resource value: 0x7F050108
			public const int gris_3 = 2131034376;

			// aapt resource value: 0x7F050109
			public const int pendingStatus = 2131034377;

			// aapt resource value: 0x7F05010A
			public const int pinAlta = 2131034378;

			// aapt resource value: 0x7F05010B
			public const int pinBaja = 2131034379;

			// aapt resource value: 0x7F05010C
			public const int pinMedia = 2131034380;

			// aapt resource value: 0x7F05010D
			public const int ralsaren_amber = 2131034381;

			// aapt resource value: 0x7F05010E
			public const int ralsaren_green = 2131034382;

			// aapt resource value: 0x7F05010F
			public const int ralsaren_orange = 2131034383;

			// aapt resource value: 0x7F050110
			public const int ralsaren_red = 2131034384;

			// aapt resource value: 0x7F050111
			public const int secondaryGris = 2131034385;

			// aapt resource value: 0x7F050112
			public const int verde = 2131034386;

			// aapt resource value: 0x7F050113
			public const int white_ef = 2131034387;
		}

		public partial class Dimension
		{
			// aapt resource value: 0x7F0601B0
			public const int alert_dialog_width = 2131100080;
		}

		public partial class Drawable
		{
			// aapt resource value: 0x7F070103
			public const int bg_back_plant = 2131165443;

			// aapt resource value: 0x7F070105
			public const int bg_back_plant_enable = 2131165445;

			// aapt resource value: 0x7F070110
			public const int bg_back_ticket = 2131165456;

			// aapt resource value: 0x7F070111
			public const int button_blue_4 = 2131165457;

			// aapt resource value: 0x7F070112
			public const int button_gray_2 = 2131165458;

			// aapt resource value: 0x7F070113
			public const int button_gray_3 = 2131165459;

			// aapt resource value: 0x7F070114
			public const int button_green_2 = 2131165460;

			// aapt resource value: 0x7F070115
			public const int erroritem = 2131165461;

			// aapt resource value: 0x7F070116
			public const int foto_icon = 2131165462;

			// aapt resource value: 0x7F070117
			public const int ic_audio_camino = 2131165463;

			// aapt resource value: 0x7F070118
			public const int ic_check = 2131165464;

			// aapt resource value: 0x7F070119
			public const int ic_collapse = 2131165465;

			// aapt resource value: 0x7F07011A
			public const int ic_doc_camino = 2131165466;

			// aapt resource value: 0x7F07011B
			public const int ic_draw_camino = 2131165467;

			// aapt resource value: 0x7F07011C
			public const int ic_expand = 2131165468;

			// aapt resource value: 0x7F07011D
			public const int ic_foto_camino = 2131165469;

			// aapt resource value: 0x7F07011E
			public const int ic_order_asc = 2131165470;

			// aapt resource value: 0x7F07011F
			public const int ic_order_desc = 2131165471;

			// aapt resource value: 0x7F070120
			public const int ic_order_none = 2131165472;

			// aapt resource value: 0x7F070121
			public const int ic_planta_normal = 2131165473;

			// aapt resource value: 0x7F070122
			public const int ic_planta_selected = 2131165474;

			// aapt resource value: 0x7F070123
			public const int ic_printer = 2131165475;

			// aapt resource value: 0x7F070124
			public const int ic_printer_disable = 2131165476;

			// aapt resource value: 0x7F070125
			public const int ic_sort_ascending = 2131165477;

			// aapt resource value: 0x7F070126
			public const int ic_sort_descending = 2131165478;

			// aapt resource value: 0x7F070127
			public const int ic_sort_empty_gray = 2131165479;

			// aapt resource value: 0x7F070128
			public const int ic_uncheck = 2131165480;

			// aapt resource value: 0x7F070129
			public const int ic_video_camino = 2131165481;

			// aapt resource value: 0x7F07012A
			public const int icon_stores_disable = 2131165482;

			// aapt resource value: 0x7F07012B
			public const int icon_trasiego = 2131165483;

			// aapt resource value: 0x7F07012C
			public const int ok_dibujo_s5 = 2131165484;

			// aapt resource value: 0x7F07012D
			public const int pdf_icon = 2131165485;

			// aapt resource value: 0x7F07012E
			public const int pin_land = 2131165486;

			// aapt resource value: 0x7F07012F
			public const int pin_provider = 2131165487;

			// aapt resource value: 0x7F070130
			public const int pin_train = 2131165488;
		}

		public partial class Id
		{
			// aapt resource value: 0x7F080300
			public const int action_cancel = 2131231488;

			// aapt resource value: 0x7F080301
			public const int autorizaciones_content = 2131231489;

			// aapt resource value: 0x7F080302
			public const int back_img = 2131231490;

			// aapt resource value: 0x7F080303
			public const int block = 2131231491;

			// aapt resource value: 0x7F080304
			public const int button_autorizacion_adjuntar = 2131231492;

			// aapt resource value: 0x7F080305
			public const int button_autorizacion_crear = 2131231493;

			// aapt resource value: 0x7F080306
			public const int button_cadastral = 2131231494;

			// aapt resource value: 0x7F080307
			public const int button_delete = 2131231495;

			// aapt resource value: 0x7F080308
			public const int button_download = 2131231496;

			// aapt resource value: 0x7F080309
			public const int button_more_paquetes = 2131231497;

			// aapt resource value: 0x7F08030A
			public const int button_new_stores = 2131231498;

			// aapt resource value: 0x7F08030B
			public const int button_new_subpajera = 2131231499;

			// aapt resource value: 0x7F08030C
			public const int button_remove = 2131231500;

			// aapt resource value: 0x7F08030D
			public const int button_sign_clear_employee = 2131231501;

			// aapt resource value: 0x7F08030E
			public const int button_sign_clear_vendor = 2131231502;

			// aapt resource value: 0x7F08030F
			public const int buttonActive = 2131231503;

			// aapt resource value: 0x7F080310
			public const int buttonAll = 2131231504;

			// aapt resource value: 0x7F080311
			public const int buttonBack = 2131231505;

			// aapt resource value: 0x7F080312
			public const int buttonBriviesca = 2131231506;

			// aapt resource value: 0x7F080313
			public const int buttonBriviescaList = 2131231507;

			// aapt resource value: 0x7F080314
			public const int buttonCalc = 2131231508;

			// aapt resource value: 0x7F080315
			public const int buttonCambiados = 2131231509;

			// aapt resource value: 0x7F080316
			public const int buttonCambiar = 2131231510;

			// aapt resource value: 0x7F080317
			public const int buttonCancel = 2131231511;

			// aapt resource value: 0x7F080318
			public const int buttonCancelAttach = 2131231512;

			// aapt resource value: 0x7F080319
			public const int buttonCompletar = 2131231513;

			// aapt resource value: 0x7F08031A
			public const int buttonCompleto = 2131231514;

			// aapt resource value: 0x7F08031B
			public const int buttonDescarga = 2131231515;

			// aapt resource value: 0x7F08031C
			public const int buttonDescargas = 2131231516;

			// aapt resource value: 0x7F08031D
			public const int buttonDoc = 2131231517;

			// aapt resource value: 0x7F08031E
			public const int buttonErase = 2131231518;

			// aapt resource value: 0x7F08031F
			public const int buttonFinish = 2131231519;

			// aapt resource value: 0x7F080320
			public const int buttonLocation = 2131231520;

			// aapt resource value: 0x7F080321
			public const int buttonLogout = 2131231521;

			// aapt resource value: 0x7F080322
			public const int buttonMercancia = 2131231522;

			// aapt resource value: 0x7F080323
			public const int buttonMiajadas = 2131231523;

			// aapt resource value: 0x7F080324
			public const int buttonMiajadasList = 2131231524;

			// aapt resource value: 0x7F080325
			public const int buttonNew = 2131231525;

			// aapt resource value: 0x7F080326
			public const int buttonNewRow = 2131231526;

			// aapt resource value: 0x7F080327
			public const int buttonNewService = 2131231527;

			// aapt resource value: 0x7F080328
			public const int buttonPaint = 2131231528;

			// aapt resource value: 0x7F080329
			public const int buttonPending = 2131231529;

			// aapt resource value: 0x7F08032A
			public const int buttonPopupCancel = 2131231530;

			// aapt resource value: 0x7F08032B
			public const int buttonPopupDelete = 2131231531;

			// aapt resource value: 0x7F08032C
			public const int buttonPopupExportAndDelete = 2131231532;

			// aapt resource value: 0x7F08032D
			public const int buttonPreview = 2131231533;

			// aapt resource value: 0x7F08032E
			public const int buttonProveedor = 2131231534;

			// aapt resource value: 0x7F08032F
			public const int buttonRecolocados = 2131231535;

			// aapt resource value: 0x7F080330
			public const int buttonRecolocar = 2131231536;

			// aapt resource value: 0x7F080331
			public const int buttonRefresh = 2131231537;

			// aapt resource value: 0x7F080332
			public const int buttonRejilla = 2131231538;

			// aapt resource value: 0x7F080333
			public const int buttonSanguesa = 2131231539;

			// aapt resource value: 0x7F080334
			public const int buttonSanguesaList = 2131231540;

			// aapt resource value: 0x7F080335
			public const int buttonSave = 2131231541;

			// aapt resource value: 0x7F080336
			public const int buttonSavePrint = 2131231542;

			// aapt resource value: 0x7F080337
			public const int buttonSincro = 2131231543;

			// aapt resource value: 0x7F080338
			public const int buttonText = 2131231544;

			// aapt resource value: 0x7F080339
			public const int buttonToAttach = 2131231545;

			// aapt resource value: 0x7F08033A
			public const int calc = 2131231546;

			// aapt resource value: 0x7F08033B
			public const int card_active_stores = 2131231547;

			// aapt resource value: 0x7F08033C
			public const int card_all_stores = 2131231548;

			// aapt resource value: 0x7F08033D
			public const int card_briviesca_stores = 2131231549;

			// aapt resource value: 0x7F08033E
			public const int card_finish_stores = 2131231550;

			// aapt resource value: 0x7F08033F
			public const int card_miajadas_stores = 2131231551;

			// aapt resource value: 0x7F080340
			public const int card_pending_stores = 2131231552;

			// aapt resource value: 0x7F080341
			public const int card_sanguesa_stores = 2131231553;

			// aapt resource value: 0x7F080342
			public const int close = 2131231554;

			// aapt resource value: 0x7F080343
			public const int closeMap = 2131231555;

			// aapt resource value: 0x7F0800BF
			public const int container_master = 2131230911;

			// aapt resource value: 0x7F080344
			public const int containerFragment = 2131231556;

			// aapt resource value: 0x7F080345
			public const int contentLoading = 2131231557;

			// aapt resource value: 0x7F080346
			public const int contentMap = 2131231558;

			// aapt resource value: 0x7F080347
			public const int contentRows = 2131231559;

			// aapt resource value: 0x7F080348
			public const int diaDate = 2131231560;

			// aapt resource value: 0x7F080349
			public const int diaSignDate = 2131231561;

			// aapt resource value: 0x7F08034A
			public const int dni = 2131231562;

			// aapt resource value: 0x7F08034B
			public const int document_item_fecha = 2131231563;

			// aapt resource value: 0x7F08034C
			public const int document_item_local = 2131231564;

			// aapt resource value: 0x7F08034D
			public const int document_item_nombre = 2131231565;

			// aapt resource value: 0x7F08034E
			public const int document_item_planta = 2131231566;

			// aapt resource value: 0x7F08034F
			public const int domicilio = 2131231567;

			// aapt resource value: 0x7F080350
			public const int drawer = 2131231568;

			// aapt resource value: 0x7F080351
			public const int drawerMenu = 2131231569;

			// aapt resource value: 0x7F080352
			public const int edit1 = 2131231570;

			// aapt resource value: 0x7F080353
			public const int edit2 = 2131231571;

			// aapt resource value: 0x7F080354
			public const int edit3 = 2131231572;

			// aapt resource value: 0x7F080355
			public const int edit_almacen = 2131231573;

			// aapt resource value: 0x7F080356
			public const int edit_azufre = 2131231574;

			// aapt resource value: 0x7F080357
			public const int edit_campana = 2131231575;

			// aapt resource value: 0x7F080358
			public const int edit_carbono = 2131231576;

			// aapt resource value: 0x7F080359
			public const int edit_ceniza = 2131231577;

			// aapt resource value: 0x7F08035A
			public const int edit_certificado = 2131231578;

			// aapt resource value: 0x7F08035B
			public const int edit_cloro = 2131231579;

			// aapt resource value: 0x7F08035C
			public const int edit_fecha = 2131231580;

			// aapt resource value: 0x7F08035D
			public const int edit_hidrogeno = 2131231581;

			// aapt resource value: 0x7F08035E
			public const int edit_Humedad = 2131231582;

			// aapt resource value: 0x7F08035F
			public const int edit_km_asfaltada = 2131231583;

			// aapt resource value: 0x7F080360
			public const int edit_km_camino = 2131231584;

			// aapt resource value: 0x7F080361
			public const int edit_km_carretera = 2131231585;

			// aapt resource value: 0x7F080362
			public const int edit_km_ferrocarril = 2131231586;

			// aapt resource value: 0x7F080363
			public const int edit_km_pista = 2131231587;

			// aapt resource value: 0x7F080364
			public const int edit_km_rapida = 2131231588;

			// aapt resource value: 0x7F080365
			public const int edit_km_senda = 2131231589;

			// aapt resource value: 0x7F080366
			public const int edit_km_urbana = 2131231590;

			// aapt resource value: 0x7F080367
			public const int edit_metros_colindante = 2131231591;

			// aapt resource value: 0x7F080368
			public const int edit_Name = 2131231592;

			// aapt resource value: 0x7F080369
			public const int edit_nitrogeno = 2131231593;

			// aapt resource value: 0x7F08036A
			public const int edit_oxigeno = 2131231594;

			// aapt resource value: 0x7F08036B
			public const int edit_paquetes = 2131231595;

			// aapt resource value: 0x7F08036C
			public const int edit_paquetes_alturas = 2131231596;

			// aapt resource value: 0x7F08036D
			public const int edit_paquetes_humedad = 2131231597;

			// aapt resource value: 0x7F08036E
			public const int edit_paquetes_peso = 2131231598;

			// aapt resource value: 0x7F08036F
			public const int edit_paquetes_tn = 2131231599;

			// aapt resource value: 0x7F080370
			public const int edit_paquetes_total = 2131231600;

			// aapt resource value: 0x7F080371
			public const int edit_Parcela = 2131231601;

			// aapt resource value: 0x7F080372
			public const int edit_pci = 2131231602;

			// aapt resource value: 0x7F080373
			public const int edit_pcix = 2131231603;

			// aapt resource value: 0x7F080374
			public const int edit_pcs = 2131231604;

			// aapt resource value: 0x7F080375
			public const int edit_pcsx = 2131231605;

			// aapt resource value: 0x7F080376
			public const int edit_PM = 2131231606;

			// aapt resource value: 0x7F080377
			public const int edit_Poligono = 2131231607;

			// aapt resource value: 0x7F080378
			public const int edit_sign_date = 2131231608;

			// aapt resource value: 0x7F080379
			public const int edit_sign_employee = 2131231609;

			// aapt resource value: 0x7F08037A
			public const int edit_sign_vendor = 2131231610;

			// aapt resource value: 0x7F08037B
			public const int edit_sociedad = 2131231611;

			// aapt resource value: 0x7F08037C
			public const int edit_superficie_inicial = 2131231612;

			// aapt resource value: 0x7F08037D
			public const int edit_superficie_utilizada = 2131231613;

			// aapt resource value: 0x7F08037E
			public const int edit_UTMX = 2131231614;

			// aapt resource value: 0x7F08037F
			public const int edit_UTMY = 2131231615;

			// aapt resource value: 0x7F080380
			public const int edit_volatiles = 2131231616;

			// aapt resource value: 0x7F080381
			public const int editcontrol_basics = 2131231617;

			// aapt resource value: 0x7F080382
			public const int editcontrol_docs = 2131231618;

			// aapt resource value: 0x7F080383
			public const int editcontrol_firmas = 2131231619;

			// aapt resource value: 0x7F080384
			public const int editcontrol_pajeras = 2131231620;

			// aapt resource value: 0x7F080385
			public const int editcontrol_quality = 2131231621;

			// aapt resource value: 0x7F080386
			public const int editcontrol_subpajeras = 2131231622;

			// aapt resource value: 0x7F080387
			public const int editEndDate = 2131231623;

			// aapt resource value: 0x7F080388
			public const int editSearch = 2131231624;

			// aapt resource value: 0x7F080389
			public const int editStartDate = 2131231625;

			// aapt resource value: 0x7F08038A
			public const int editTotal = 2131231626;

			// aapt resource value: 0x7F08038B
			public const int editTrasiegosSearch = 2131231627;

			// aapt resource value: 0x7F08038C
			public const int eraseOwner = 2131231628;

			// aapt resource value: 0x7F08038D
			public const int expandControlArrow = 2131231629;

			// aapt resource value: 0x7F08038E
			public const int expandControlButton = 2131231630;

			// aapt resource value: 0x7F08038F
			public const int expandControlContent = 2131231631;

			// aapt resource value: 0x7F080390
			public const int expandControlText = 2131231632;

			// aapt resource value: 0x7F080391
			public const int fragments = 2131231633;

			// aapt resource value: 0x7F080392
			public const int icon = 2131231634;

			// aapt resource value: 0x7F080393
			public const int iconCalc = 2131231635;

			// aapt resource value: 0x7F080394
			public const int iconPaint = 2131231636;

			// aapt resource value: 0x7F080395
			public const int iconText = 2131231637;

			// aapt resource value: 0x7F080396
			public const int image_old_employee = 2131231638;

			// aapt resource value: 0x7F080397
			public const int image_old_vendedor = 2131231639;

			// aapt resource value: 0x7F080398
			public const int image_placeholder_file = 2131231640;

			// aapt resource value: 0x7F080399
			public const int imageIcon = 2131231641;

			// aapt resource value: 0x7F08039A
			public const int imageMap = 2131231642;

			// aapt resource value: 0x7F08039B
			public const int imageOldPaint = 2131231643;

			// aapt resource value: 0x7F08039C
			public const int imagePdf = 2131231644;

			// aapt resource value: 0x7F08039D
			public const int imagePrevenciones = 2131231645;

			// aapt resource value: 0x7F08039E
			public const int imageShersingle = 2131231646;

			// aapt resource value: 0x7F08039F
			public const int imageStatus = 2131231647;

			// aapt resource value: 0x7F0803A0
			public const int img_briviesca_stores = 2131231648;

			// aapt resource value: 0x7F0803A1
			public const int img_miajadas_stores = 2131231649;

			// aapt resource value: 0x7F0803A2
			public const int img_sanguesa_stores = 2131231650;

			// aapt resource value: 0x7F0803A3
			public const int imgBriviesca = 2131231651;

			// aapt resource value: 0x7F0803A4
			public const int imgBriviescaList = 2131231652;

			// aapt resource value: 0x7F0803A5
			public const int imgCambiar = 2131231653;

			// aapt resource value: 0x7F0803A6
			public const int imgCheck = 2131231654;

			// aapt resource value: 0x7F0803A7
			public const int imgCompletar = 2131231655;

			// aapt resource value: 0x7F0803A8
			public const int imgDescarga = 2131231656;

			// aapt resource value: 0x7F0803A9
			public const int imgMiajadas = 2131231657;

			// aapt resource value: 0x7F0803AA
			public const int imgMiajadasList = 2131231658;

			// aapt resource value: 0x7F0803AB
			public const int imgOldOwner = 2131231659;

			// aapt resource value: 0x7F0803AC
			public const int imgOp1 = 2131231660;

			// aapt resource value: 0x7F0803AD
			public const int imgOp2 = 2131231661;

			// aapt resource value: 0x7F0803AE
			public const int imgPrint = 2131231662;

			// aapt resource value: 0x7F0803AF
			public const int imgRecolocar = 2131231663;

			// aapt resource value: 0x7F0803B0
			public const int imgSanguesa = 2131231664;

			// aapt resource value: 0x7F0803B1
			public const int imgSanguesaList = 2131231665;

			// aapt resource value: 0x7F0803B2
			public const int imgShow = 2131231666;

			// aapt resource value: 0x7F0803B3
			public const int indicatorCalc = 2131231667;

			// aapt resource value: 0x7F0803B4
			public const int indicatorMercancia = 2131231668;

			// aapt resource value: 0x7F0803B5
			public const int indicatorPaint = 2131231669;

			// aapt resource value: 0x7F0803B6
			public const int indicatorProveedor = 2131231670;

			// aapt resource value: 0x7F0803B7
			public const int indicatorText = 2131231671;

			// aapt resource value: 0x7F0803B8
			public const int inspection_adjuntos_content = 2131231672;

			// aapt resource value: 0x7F0803B9
			public const int inspection_block = 2131231673;

			// aapt resource value: 0x7F0803BA
			public const int inspection_button_accesibilidad_bueno = 2131231674;

			// aapt resource value: 0x7F0803BB
			public const int inspection_button_accesibilidad_bueno_historic = 2131231675;

			// aapt resource value: 0x7F0803BC
			public const int inspection_button_accesibilidad_malo = 2131231676;

			// aapt resource value: 0x7F0803BD
			public const int inspection_button_accesibilidad_malo_historic = 2131231677;

			// aapt resource value: 0x7F0803BE
			public const int inspection_button_accesibilidad_regular = 2131231678;

			// aapt resource value: 0x7F0803BF
			public const int inspection_button_accesibilidad_regular_historic = 2131231679;

			// aapt resource value: 0x7F0803C0
			public const int inspection_button_audio = 2131231680;

			// aapt resource value: 0x7F0803C1
			public const int inspection_button_audio_historic = 2131231681;

			// aapt resource value: 0x7F0803C2
			public const int inspection_button_camino_paralela = 2131231682;

			// aapt resource value: 0x7F0803C3
			public const int inspection_button_camino_paralela_historic = 2131231683;

			// aapt resource value: 0x7F0803C4
			public const int inspection_button_camino_perpendicular = 2131231684;

			// aapt resource value: 0x7F0803C5
			public const int inspection_button_camino_perpendicular_historic = 2131231685;

			// aapt resource value: 0x7F0803C6
			public const int inspection_button_close_historic = 2131231686;

			// aapt resource value: 0x7F0803C7
			public const int inspection_button_close_inspection = 2131231687;

			// aapt resource value: 0x7F0803C8
			public const int inspection_button_dibujar = 2131231688;

			// aapt resource value: 0x7F0803C9
			public const int inspection_button_dibujar_historic = 2131231689;

			// aapt resource value: 0x7F0803CA
			public const int inspection_button_doc = 2131231690;

			// aapt resource value: 0x7F0803CB
			public const int inspection_button_doc_historic = 2131231691;

			// aapt resource value: 0x7F0803CC
			public const int inspection_button_edit_historic = 2131231692;

			// aapt resource value: 0x7F0803CD
			public const int inspection_button_escala_1 = 2131231693;

			// aapt resource value: 0x7F0803CE
			public const int inspection_button_escala_10 = 2131231694;

			// aapt resource value: 0x7F0803CF
			public const int inspection_button_escala_10_historic = 2131231695;

			// aapt resource value: 0x7F0803D0
			public const int inspection_button_escala_1_historic = 2131231696;

			// aapt resource value: 0x7F0803D1
			public const int inspection_button_escala_2 = 2131231697;

			// aapt resource value: 0x7F0803D2
			public const int inspection_button_escala_2_historic = 2131231698;

			// aapt resource value: 0x7F0803D3
			public const int inspection_button_escala_3 = 2131231699;

			// aapt resource value: 0x7F0803D4
			public const int inspection_button_escala_3_historic = 2131231700;

			// aapt resource value: 0x7F0803D5
			public const int inspection_button_escala_4 = 2131231701;

			// aapt resource value: 0x7F0803D6
			public const int inspection_button_escala_4_historic = 2131231702;

			// aapt resource value: 0x7F0803D7
			public const int inspection_button_escala_5 = 2131231703;

			// aapt resource value: 0x7F0803D8
			public const int inspection_button_escala_5_historic = 2131231704;

			// aapt resource value: 0x7F0803D9
			public const int inspection_button_escala_6 = 2131231705;

			// aapt resource value: 0x7F0803DA
			public const int inspection_button_escala_6_historic = 2131231706;

			// aapt resource value: 0x7F0803DB
			public const int inspection_button_escala_7 = 2131231707;

			// aapt resource value: 0x7F0803DC
			public const int inspection_button_escala_7_historic = 2131231708;

			// aapt resource value: 0x7F0803DD
			public const int inspection_button_escala_8 = 2131231709;

			// aapt resource value: 0x7F0803DE
			public const int inspection_button_escala_8_historic = 2131231710;

			// aapt resource value: 0x7F0803DF
			public const int inspection_button_escala_9 = 2131231711;

			// aapt resource value: 0x7F0803E0
			public const int inspection_button_escala_9_historic = 2131231712;

			// aapt resource value: 0x7F0803E1
			public const int inspection_button_foto = 2131231713;

			// aapt resource value: 0x7F0803E2
			public const int inspection_button_foto_historic = 2131231714;

			// aapt resource value: 0x7F0803E3
			public const int inspection_button_inundable_no = 2131231715;

			// aapt resource value: 0x7F0803E4
			public const int inspection_button_inundable_no_historic = 2131231716;

			// aapt resource value: 0x7F0803E5
			public const int inspection_button_inundable_si = 2131231717;

			// aapt resource value: 0x7F0803E6
			public const int inspection_button_inundable_si_historic = 2131231718;

			// aapt resource value: 0x7F0803E7
			public const int inspection_button_paso_no = 2131231719;

			// aapt resource value: 0x7F0803E8
			public const int inspection_button_paso_no_historic = 2131231720;

			// aapt resource value: 0x7F0803E9
			public const int inspection_button_paso_si = 2131231721;

			// aapt resource value: 0x7F0803EA
			public const int inspection_button_paso_si_historic = 2131231722;

			// aapt resource value: 0x7F0803EB
			public const int inspection_button_save_historic = 2131231723;

			// aapt resource value: 0x7F0803EC
			public const int inspection_button_video = 2131231724;

			// aapt resource value: 0x7F0803ED
			public const int inspection_button_video_historic = 2131231725;

			// aapt resource value: 0x7F0803EE
			public const int inspection_buttons = 2131231726;

			// aapt resource value: 0x7F0803EF
			public const int inspection_content = 2131231727;

			// aapt resource value: 0x7F0803F0
			public const int inspection_historic_content = 2131231728;

			// aapt resource value: 0x7F0803F1
			public const int inspection_historic_root = 2131231729;

			// aapt resource value: 0x7F0803F2
			public const int inspection_historic_title = 2131231730;

			// aapt resource value: 0x7F0803F3
			public const int inspection_text_comentario = 2131231731;

			// aapt resource value: 0x7F0803F4
			public const int inspection_text_no_historic = 2131231732;

			// aapt resource value: 0x7F0803F5
			public const int inspection_title_adjuntar = 2131231733;

			// aapt resource value: 0x7F0803F6
			public const int item_button_show = 2131231734;

			// aapt resource value: 0x7F0803F7
			public const int item_date = 2131231735;

			// aapt resource value: 0x7F0803F8
			public const int item_image = 2131231736;

			// aapt resource value: 0x7F0803F9
			public const int item_name = 2131231737;

			// aapt resource value: 0x7F0803FA
			public const int layout_attached_content = 2131231738;

			// aapt resource value: 0x7F0803FB
			public const int layout_btn_doc = 2131231739;

			// aapt resource value: 0x7F0803FC
			public const int layout_btn_foto = 2131231740;

			// aapt resource value: 0x7F0803FD
			public const int layout_navigation_back = 2131231741;

			// aapt resource value: 0x7F0803FE
			public const int layout_navigation_save = 2131231742;

			// aapt resource value: 0x7F0803FF
			public const int layoutMap = 2131231743;

			// aapt resource value: 0x7F080400
			public const int layoutPreview = 2131231744;

			// aapt resource value: 0x7F080401
			public const int layoutSearch = 2131231745;

			// aapt resource value: 0x7F080402
			public const int layoutTipo = 2131231746;

			// aapt resource value: 0x7F080403
			public const int lineTitle2 = 2131231747;

			// aapt resource value: 0x7F080404
			public const int list = 2131231748;

			// aapt resource value: 0x7F080405
			public const int list_cultivo = 2131231749;

			// aapt resource value: 0x7F080406
			public const int list_empacador = 2131231750;

			// aapt resource value: 0x7F080407
			public const int list_tipo_genetica = 2131231751;

			// aapt resource value: 0x7F080408
			public const int list_tipo_paquete = 2131231752;

			// aapt resource value: 0x7F080409
			public const int listedit_CC = 2131231753;

			// aapt resource value: 0x7F08040A
			public const int listedit_Municipio = 2131231754;

			// aapt resource value: 0x7F08040B
			public const int listedit_NIF = 2131231755;

			// aapt resource value: 0x7F08040C
			public const int listedit_Pais = 2131231756;

			// aapt resource value: 0x7F08040D
			public const int listedit_planta = 2131231757;

			// aapt resource value: 0x7F08040E
			public const int listedit_propietario = 2131231758;

			// aapt resource value: 0x7F08040F
			public const int listedit_Provincia = 2131231759;

			// aapt resource value: 0x7F080410
			public const int lugarSignDate = 2131231760;

			// aapt resource value: 0x7F080411
			public const int map = 2131231761;

			// aapt resource value: 0x7F080412
			public const int mesDate = 2131231762;

			// aapt resource value: 0x7F080413
			public const int mesSignDate = 2131231763;

			// aapt resource value: 0x7F080414
			public const int municipioPropietario = 2131231764;

			// aapt resource value: 0x7F080415
			public const int name = 2131231765;

			// aapt resource value: 0x7F080416
			public const int nombreFirma = 2131231766;

			// aapt resource value: 0x7F080417
			public const int nombreProveedor = 2131231767;

			// aapt resource value: 0x7F080418
			public const int paint = 2131231768;

			// aapt resource value: 0x7F080419
			public const int paintContainer = 2131231769;

			// aapt resource value: 0x7F08041A
			public const int paquetes_details_sub_content = 2131231770;

			// aapt resource value: 0x7F08041B
			public const int paquetes_details_sub_title = 2131231771;

			// aapt resource value: 0x7F08041C
			public const int paquetes_title = 2131231772;

			// aapt resource value: 0x7F08041D
			public const int parcela = 2131231773;

			// aapt resource value: 0x7F08041E
			public const int phone = 2131231774;

			// aapt resource value: 0x7F08041F
			public const int poligono = 2131231775;

			// aapt resource value: 0x7F080229
			public const int progress_circular = 2131231273;

			// aapt resource value: 0x7F080420
			public const int progressview_container = 2131231776;

			// aapt resource value: 0x7F080421
			public const int recyclerStores = 2131231777;

			// aapt resource value: 0x7F080422
			public const int recyclerView = 2131231778;

			// aapt resource value: 0x7F080423
			public const int recyclerview_stores = 2131231779;

			// aapt resource value: 0x7F080424
			public const int recyclerViewDocument = 2131231780;

			// aapt resource value: 0x7F080425
			public const int refreshStores = 2131231781;

			// aapt resource value: 0x7F080426
			public const int rejilla = 2131231782;

			// aapt resource value: 0x7F080427
			public const int retry = 2131231783;

			// aapt resource value: 0x7F080239
			public const int rootFragment = 2131231289;

			// aapt resource value: 0x7F080428
			public const int scrollForm = 2131231784;

			// aapt resource value: 0x7F080429
			public const int sign_employee = 2131231785;

			// aapt resource value: 0x7F08042A
			public const int sign_employee_panel = 2131231786;

			// aapt resource value: 0x7F08042B
			public const int sign_plant = 2131231787;

			// aapt resource value: 0x7F08042C
			public const int sign_vendor = 2131231788;

			// aapt resource value: 0x7F08042D
			public const int sign_vendor_panel = 2131231789;

			// aapt resource value: 0x7F08042E
			public const int signaturePad = 2131231790;

			// aapt resource value: 0x7F08042F
			public const int signPadOwner = 2131231791;

			// aapt resource value: 0x7F080430
			public const int spinnerStores = 2131231792;

			// aapt resource value: 0x7F080431
			public const int stores_list_item_img_map = 2131231793;

			// aapt resource value: 0x7F080432
			public const int stores_list_item_img_pdf = 2131231794;

			// aapt resource value: 0x7F080433
			public const int stores_list_item_img_prevencion = 2131231795;

			// aapt resource value: 0x7F080434
			public const int stores_list_item_img_show = 2131231796;

			// aapt resource value: 0x7F080435
			public const int stores_list_item_img_status = 2131231797;

			// aapt resource value: 0x7F080436
			public const int stores_list_item_text_almacen = 2131231798;

			// aapt resource value: 0x7F080437
			public const int stores_list_item_text_municipio = 2131231799;

			// aapt resource value: 0x7F080438
			public const int stores_list_item_text_pajera = 2131231800;

			// aapt resource value: 0x7F080439
			public const int stores_list_item_text_paquetes = 2131231801;

			// aapt resource value: 0x7F08043A
			public const int stores_list_item_text_prevencion = 2131231802;

			// aapt resource value: 0x7F08043B
			public const int stores_list_item_text_provincia = 2131231803;

			// aapt resource value: 0x7F08043C
			public const int stores_list_item_text_revision = 2131231804;

			// aapt resource value: 0x7F08043D
			public const int stores_list_item_text_tn = 2131231805;

			// aapt resource value: 0x7F08043E
			public const int subpajera_paquete_center = 2131231806;

			// aapt resource value: 0x7F08043F
			public const int subpajera_paquete_left = 2131231807;

			// aapt resource value: 0x7F080440
			public const int subpajera_paquete_right = 2131231808;

			// aapt resource value: 0x7F080441
			public const int subpajera_paquete_title = 2131231809;

			// aapt resource value: 0x7F080442
			public const int subpajeras_content = 2131231810;

			// aapt resource value: 0x7F080443
			public const int swiperefresh_stores = 2131231811;

			// aapt resource value: 0x7F080444
			public const int text = 2131231812;

			// aapt resource value: 0x7F080445
			public const int text_active_stores = 2131231813;

			// aapt resource value: 0x7F080446
			public const int text_all_stores = 2131231814;

			// aapt resource value: 0x7F080447
			public const int text_almacen_stores = 2131231815;

			// aapt resource value: 0x7F080448
			public const int text_briviesca_stores = 2131231816;

			// aapt resource value: 0x7F080449
			public const int text_filedate = 2131231817;

			// aapt resource value: 0x7F08044A
			public const int text_filetitle = 2131231818;

			// aapt resource value: 0x7F08044B
			public const int text_finish_stores = 2131231819;

			// aapt resource value: 0x7F08044C
			public const int text_miajadas_stores = 2131231820;

			// aapt resource value: 0x7F08044D
			public const int text_municipio_stores = 2131231821;

			// aapt resource value: 0x7F08044E
			public const int text_pajera_stores = 2131231822;

			// aapt resource value: 0x7F08044F
			public const int text_paquetes_stores = 2131231823;

			// aapt resource value: 0x7F080450
			public const int text_pending_stores = 2131231824;

			// aapt resource value: 0x7F080451
			public const int text_prevencion_stores = 2131231825;

			// aapt resource value: 0x7F080452
			public const int text_provincia_stores = 2131231826;

			// aapt resource value: 0x7F080453
			public const int text_revision_stores = 2131231827;

			// aapt resource value: 0x7F080454
			public const int text_sanguesa_stores = 2131231828;

			// aapt resource value: 0x7F080455
			public const int text_status_stores = 2131231829;

			// aapt resource value: 0x7F080456
			public const int text_tN_stores = 2131231830;

			// aapt resource value: 0x7F080457
			public const int textActive = 2131231831;

			// aapt resource value: 0x7F080297
			public const int textActive2 = 2131231383;

			// aapt resource value: 0x7F080458
			public const int textAll = 2131231832;

			// aapt resource value: 0x7F080299
			public const int textAll2 = 2131231385;

			// aapt resource value: 0x7F080459
			public const int textBiomasa = 2131231833;

			// aapt resource value: 0x7F08045A
			public const int textBriviesca = 2131231834;

			// aapt resource value: 0x7F08029D
			public const int textBriviesca2 = 2131231389;

			// aapt resource value: 0x7F08045B
			public const int textBriviesca2List = 2131231835;

			// aapt resource value: 0x7F08045C
			public const int textBriviescaList = 2131231836;

			// aapt resource value: 0x7F08045D
			public const int textCambiados = 2131231837;

			// aapt resource value: 0x7F08045E
			public const int textCambiados2 = 2131231838;

			// aapt resource value: 0x7F08045F
			public const int textCambiar = 2131231839;

			// aapt resource value: 0x7F080460
			public const int textCode = 2131231840;

			// aapt resource value: 0x7F080461
			public const int textColumnPrecioCompra = 2131231841;

			// aapt resource value: 0x7F080462
			public const int textColumnPrecioCompraHeader = 2131231842;

			// aapt resource value: 0x7F080463
			public const int textColumnPrecioVenta = 2131231843;

			// aapt resource value: 0x7F080464
			public const int textColumnPrecioVentaHeader = 2131231844;

			// aapt resource value: 0x7F080465
			public const int textColumnProduct = 2131231845;

			// aapt resource value: 0x7F080466
			public const int textColumnProductHeader = 2131231846;

			// aapt resource value: 0x7F080467
			public const int textColumnQuantity = 2131231847;

			// aapt resource value: 0x7F080468
			public const int textColumnQuantityHeader = 2131231848;

			// aapt resource value: 0x7F080469
			public const int textColumnStore = 2131231849;

			// aapt resource value: 0x7F08046A
			public const int textColumnStoreHeader = 2131231850;

			// aapt resource value: 0x7F08046B
			public const int textColumnVineyard = 2131231851;

			// aapt resource value: 0x7F08046C
			public const int textColumnVineyardHeader = 2131231852;

			// aapt resource value: 0x7F08046D
			public const int textCompany = 2131231853;

			// aapt resource value: 0x7F08046E
			public const int textCompletar = 2131231854;

			// aapt resource value: 0x7F08046F
			public const int textCompleto = 2131231855;

			// aapt resource value: 0x7F080470
			public const int textCompleto2 = 2131231856;

			// aapt resource value: 0x7F080471
			public const int textCreate = 2131231857;

			// aapt resource value: 0x7F080472
			public const int textDate = 2131231858;

			// aapt resource value: 0x7F080473
			public const int textDescarga = 2131231859;

			// aapt resource value: 0x7F080474
			public const int textDescargas = 2131231860;

			// aapt resource value: 0x7F080475
			public const int textDescargas2 = 2131231861;

			// aapt resource value: 0x7F080476
			public const int textDestino = 2131231862;

			// aapt resource value: 0x7F080477
			public const int textFinish = 2131231863;

			// aapt resource value: 0x7F0802AD
			public const int textFinish2 = 2131231405;

			// aapt resource value: 0x7F080478
			public const int textLastUpdate = 2131231864;

			// aapt resource value: 0x7F080479
			public const int textLocality = 2131231865;

			// aapt resource value: 0x7F08047A
			public const int textMercancia = 2131231866;

			// aapt resource value: 0x7F08047B
			public const int textMessage = 2131231867;

			// aapt resource value: 0x7F08047C
			public const int textMiajadas = 2131231868;

			// aapt resource value: 0x7F0802B3
			public const int textMiajadas2 = 2131231411;

			// aapt resource value: 0x7F08047D
			public const int textMiajadas2List = 2131231869;

			// aapt resource value: 0x7F08047E
			public const int textMiajadasList = 2131231870;

			// aapt resource value: 0x7F08047F
			public const int textName = 2131231871;

			// aapt resource value: 0x7F080480
			public const int textOwner = 2131231872;

			// aapt resource value: 0x7F080481
			public const int textPacas = 2131231873;

			// aapt resource value: 0x7F080482
			public const int textPackages = 2131231874;

			// aapt resource value: 0x7F080483
			public const int textPaquete = 2131231875;

			// aapt resource value: 0x7F080484
			public const int textPending = 2131231876;

			// aapt resource value: 0x7F0802BB
			public const int textPending2 = 2131231419;

			// aapt resource value: 0x7F080485
			public const int textProveedor = 2131231877;

			// aapt resource value: 0x7F080486
			public const int textProvince = 2131231878;

			// aapt resource value: 0x7F080487
			public const int textRecolocados = 2131231879;

			// aapt resource value: 0x7F080488
			public const int textRecolocados2 = 2131231880;

			// aapt resource value: 0x7F080489
			public const int textRecolocar = 2131231881;

			// aapt resource value: 0x7F08048A
			public const int textSanguesa = 2131231882;

			// aapt resource value: 0x7F0802C5
			public const int textSanguesa2 = 2131231429;

			// aapt resource value: 0x7F08048B
			public const int textSanguesa2List = 2131231883;

			// aapt resource value: 0x7F08048C
			public const int textSanguesaList = 2131231884;

			// aapt resource value: 0x7F08048D
			public const int textSincro = 2131231885;

			// aapt resource value: 0x7F08048E
			public const int textTicket = 2131231886;

			// aapt resource value: 0x7F08048F
			public const int textTitle = 2131231887;

			// aapt resource value: 0x7F080490
			public const int textTotal = 2131231888;

			// aapt resource value: 0x7F080491
			public const int textUser = 2131231889;

			// aapt resource value: 0x7F080492
			public const int trasiego_mercancia_biomasa = 2131231890;

			// aapt resource value: 0x7F080493
			public const int trasiego_mercancia_chofer = 2131231891;

			// aapt resource value: 0x7F080494
			public const int trasiego_mercancia_destino = 2131231892;

			// aapt resource value: 0x7F080495
			public const int trasiego_mercancia_empresa = 2131231893;

			// aapt resource value: 0x7F080496
			public const int trasiego_mercancia_humedad = 2131231894;

			// aapt resource value: 0x7F080497
			public const int trasiego_mercancia_layout_nave = 2131231895;

			// aapt resource value: 0x7F080498
			public const int trasiego_mercancia_maquinista = 2131231896;

			// aapt resource value: 0x7F080499
			public const int trasiego_mercancia_matricula = 2131231897;

			// aapt resource value: 0x7F08049A
			public const int trasiego_mercancia_origen = 2131231898;

			// aapt resource value: 0x7F08049B
			public const int trasiego_mercancia_pacas = 2131231899;

			// aapt resource value: 0x7F08049C
			public const int trasiego_mercancia_paquete = 2131231900;

			// aapt resource value: 0x7F08049D
			public const int trasiego_mercancia_pesokg = 2131231901;

			// aapt resource value: 0x7F08049E
			public const int trasiego_mercancia_pesotm = 2131231902;

			// aapt resource value: 0x7F08049F
			public const int trasiego_proveedor_biomasa = 2131231903;

			// aapt resource value: 0x7F0804A0
			public const int trasiego_proveedor_destino = 2131231904;

			// aapt resource value: 0x7F0804A1
			public const int trasiego_proveedor_empresa = 2131231905;

			// aapt resource value: 0x7F0804A2
			public const int trasiego_proveedor_gruista = 2131231906;

			// aapt resource value: 0x7F0804A3
			public const int trasiego_proveedor_humedad = 2131231907;

			// aapt resource value: 0x7F0804A4
			public const int trasiego_proveedor_layout_gruista = 2131231908;

			// aapt resource value: 0x7F0804A5
			public const int trasiego_proveedor_layout_nave = 2131231909;

			// aapt resource value: 0x7F0804A6
			public const int trasiego_proveedor_layout_tipo_descarga = 2131231910;

			// aapt resource value: 0x7F0804A7
			public const int trasiego_proveedor_matricula = 2131231911;

			// aapt resource value: 0x7F0804A8
			public const int trasiego_proveedor_origen = 2131231912;

			// aapt resource value: 0x7F0804A9
			public const int trasiego_proveedor_pacas = 2131231913;

			// aapt resource value: 0x7F0804AA
			public const int trasiego_proveedor_paquete = 2131231914;

			// aapt resource value: 0x7F0804AB
			public const int trasiego_proveedor_pesokg = 2131231915;

			// aapt resource value: 0x7F0804AC
			public const int trasiego_proveedor_pesotm = 2131231916;

			// aapt resource value: 0x7F0804AD
			public const int trasiego_proveedor_tipo_descarga = 2131231917;

			// aapt resource value: 0x7F0804AE
			public const int trasiegosContent = 2131231918;

			// aapt resource value: 0x7F0804AF
			public const int trsScrollView = 2131231919;

			// aapt resource value: 0x7F0804B0
			public const int viewLine = 2131231920;

			// aapt resource value: 0x7F0804B1
			public const int viewLineTop = 2131231921;

			// aapt resource value: 0x7F0804B2
			public const int viewSignOwner = 2131231922;

			// aapt resource value: 0x7F0804B3
			public const int yearDate = 2131231923;

			// aapt resource value: 0x7F0804B4
			public const int yearSignDate = 2131231924;
		}

		public partial class Layout
		{
			// aapt resource value: 0x7F0B00B0
			public const int cell_stores = 2131427504;

			// aapt resource value: 0x7F0B00B1
			public const int custom_operator_item = 2131427505;

			// aapt resource value: 0x7F0B00B2
			public const int dialog_historic_inspection = 2131427506;

			// aapt resource value: 0x7F0B00B3
			public const int dibujorow = 2131427507;

			// aapt resource value: 0x7F0B00B4
			public const int document_item = 2131427508;

			// aapt resource value: 0x7F0B00B5
			public const int document_list_fragment = 2131427509;

			// aapt resource value: 0x7F0B00B6
			public const int expandcontrol_layout = 2131427510;

			// aapt resource value: 0x7F0B00B7
			public const int export_and_delete_popup = 2131427511;

			// aapt resource value: 0x7F0B00B8
			public const int fragment_admin_trasiego = 2131427512;

			// aapt resource value: 0x7F0B00B9
			public const int fragment_dibujo_dialog = 2131427513;

			// aapt resource value: 0x7F0B00BA
			public const int fragment_inspection = 2131427514;

			// aapt resource value: 0x7F0B00BB
			public const int fragment_login = 2131427515;

			// aapt resource value: 0x7F0B00BC
			public const int fragment_main = 2131427516;

			// aapt resource value: 0x7F0B00BD
			public const int fragment_provider = 2131427517;

			// aapt resource value: 0x7F0B00BE
			public const int fragment_providers = 2131427518;

			// aapt resource value: 0x7F0B00BF
			public const int fragment_splash = 2131427519;

			// aapt resource value: 0x7F0B00C0
			public const int fragment_stores = 2131427520;

			// aapt resource value: 0x7F0B00C1
			public const int fragment_trasiego_list = 2131427521;

			// aapt resource value: 0x7F0B00C2
			public const int inspections_authorization = 2131427522;

			// aapt resource value: 0x7F0B00C3
			public const int item_adjunto = 2131427523;

			// aapt resource value: 0x7F0B00C4
			public const int item_provider = 2131427524;

			// aapt resource value: 0x7F0B00C5
			public const int item_stores = 2131427525;

			// aapt resource value: 0x7F0B00C6
			public const int item_stores_title = 2131427526;

			// aapt resource value: 0x7F0B00C7
			public const int lay_inspection_basics = 2131427527;

			// aapt resource value: 0x7F0B00C8
			public const int lay_inspection_docs = 2131427528;

			// aapt resource value: 0x7F0B00C9
			public const int lay_inspection_firmas = 2131427529;

			// aapt resource value: 0x7F0B00CA
			public const int lay_inspection_pajeras = 2131427530;

			// aapt resource value: 0x7F0B00CB
			public const int lay_inspection_quality = 2131427531;

			// aapt resource value: 0x7F0B00CC
			public const int lay_inspection_subpajeras = 2131427532;

			// aapt resource value: 0x7F0B00CD
			public const int lay_provider_basics = 2131427533;

			// aapt resource value: 0x7F0B00CE
			public const int lay_provider_quality = 2131427534;

			// aapt resource value: 0x7F0B00CF
			public const int layout_file_item = 2131427535;

			// aapt resource value: 0x7F0B00D0
			public const int layout_loading_message = 2131427536;

			// aapt resource value: 0x7F0B00D1
			public const int layout_loading_print_message = 2131427537;

			// aapt resource value: 0x7F0B00D2
			public const int layout_loading_sincro = 2131427538;

			// aapt resource value: 0x7F0B00D3
			public const int layout_progress = 2131427539;

			// aapt resource value: 0x7F0B00D4
			public const int layout_progressview_gps = 2131427540;

			// aapt resource value: 0x7F0B00D5
			public const int marker_info = 2131427541;

			// aapt resource value: 0x7F0B00D6
			public const int stores_list_item = 2131427542;

			// aapt resource value: 0x7F0B00D7
			public const int sub_pajera_item = 2131427543;

			// aapt resource value: 0x7F0B00D8
			public const int subpajera_paquete_item = 2131427544;

			// aapt resource value: 0x7F0B00D9
			public const int trasiego_mercancia = 2131427545;

			// aapt resource value: 0x7F0B00DA
			public const int trasiego_proveedor = 2131427546;

			// aapt resource value: 0x7F0B00A5
			public const int view_activity = 2131427493;

			// aapt resource value: 0x7F0B00A7
			public const int view_fragment = 2131427495;

			// aapt resource value: 0x7F0B00A9
			public const int view_progress = 2131427497;
		}

		public partial class Mipmap
		{
			// aapt resource value: 0x7F0D0000
			public const int ic_launcher = 2131558400;

			// aapt resource value: 0x7F0D0001
			public const int ic_logo = 2131558401;

			// aapt resource value: 0x7F0D0002
			public const int ic_multiply_azul = 2131558402;

			// aapt resource value: 0x7F0D0003
			public const int ic_none = 2131558403;

			// aapt resource value: 0x7F0D0004
			public const int ic_substract_red = 2131558404;

			// aapt resource value: 0x7F0D0005
			public const int ic_sum_green = 2131558405;
		}

		public partial class Styleable
		{
			public static int[] SignaturePad = new int[] {
					2130903984,
					2130903985,
					2130903986,
					2130903987};

			// aapt resource value: 0
			public const int SignaturePad_maxWidth = 0;

			// aapt resource value: 1
			public const int SignaturePad_minWidth = 1;

			// aapt resource value: 2
			public const int SignaturePad_penColor = 2;

			// aapt resource value: 3
			public const int SignaturePad_velocityFilterWeight = 3;
		}
	}
}
#pragma warning restore 1591
