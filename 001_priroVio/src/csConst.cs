/*
 * Holds the add-in's shared values in one class that has no methods and no instance state, so
 * callers read every member through the type name. The values fall into a few kinds: attribute
 * tags matched on block references, keys under which settings are stored and read, and composite
 * format strings passed to string.Format to build export file names. There are also integer codes
 * for element kinds, views, anchor points, actions and document states, plus display texts for
 * drawing formats. Nearly every member is const, so its value is copied into each assembly that
 * uses it at compile time, and changing one means rebuilding those callers. The six DEFAULT_
 * fields are ordinary static fields and are read at run time.
 */
using System;
using System.Collections.Generic;

namespace priroVio
{
  /// <summary>
  /// Only static members are declared, so an instance of this class would carry nothing of its own.
  /// </summary>
  public class csConst
  {
    // constants...
    public const double Epsilon = 1e-2;

    /// <summary>
    /// Composite format string with four indexed slots filled in the order server, port, user id
    /// and password, so exactly these four arguments must be passed in that order; with fewer
    /// arguments, string.Format throws a FormatException.
    /// </summary>
    public const string MYSQL_CONNECTION = "server={0};Port={1};user id={2};password={3};persist security info=True;";
    /// <summary>
    /// Same as the string above plus a fifth slot, {4}, for the database name, so it needs five
    /// arguments with the database last.
    /// </summary>
    public const string MYSQL_CONNECTION_DB = "server={0};Port={1};user id={2};password={3};persist security info=True;database={4}";
    /// <summary>
    /// Values for the four slots of the connection templates above, kept as strings so they can be
    /// passed straight to string.Format.
    /// </summary>
    public const string MYSQL_SERVER = "192.168.0.2";
    public const string MYSQL_PORT = "3306";
    public const string MYSQL_USER = "root";
    public const string MYSQL_PASSWORD = "<db-password>";

    /// <summary>
    /// Names of plotter configuration (.pc3) files used as PDF and DWF output devices; they carry
    /// no folder, only the file name.
    /// </summary>
    public const string PDF_DRIVER = "DWG To PDF.pc3";
    public const string DWF_DRIVER = "DWF6 ePlot.pc3";
    /// <summary>
    /// File name of a color-dependent (.ctb) plot style table; KEY_DriverPDF, KEY_DriverDWF and
    /// KEY_StilePlot further down name settings that hold the same three kinds of value.
    /// </summary>
    public const string DefaultPlotStyle = "Spessori Lorlaria 2k5.ctb";

    // attribute names...
    public const string ATTR_H_MODULO = "H. MODULO";
    public const string ATTR_L_MODULO = "L. MODULO";
    public const string ATTR_H = "H";
    public const string ATTR_L = "L";
    public const string ATTR_HM = "HM";
    public const string ATTR_LM = "LM";
    public const string ATTR_DIST_INF = "DISTINF";
    public const string ATTR_DIST_SUP = "DISTSUP";
    public const string ATTR_DIST_DX = "DISTDX";
    public const string ATTR_DIST_SX = "DISTSX";
    public const string ATTR_MOSTRA = "MOSTRA";
    public const string ATTR_MOSTRA_INF = "MOSTRA_INF";
    public const string ATTR_MOSTRA_SUP = "MOSTRA_SUP";
    public const string ATTR_ANIMAINIZ = "ANIMAINIZ";
    public const string ATTR_ANIMAFINE = "ANIMAFINE";
    /// <summary>
    /// ATTR_DISTSX and ATTR_DISTDX hold the same strings as ATTR_DIST_SX and ATTR_DIST_DX above, so
    /// either name reads the same attribute, and changing only one value would split them.
    /// </summary>
    public const string ATTR_DISTSX = "DISTSX";
    public const string ATTR_DISTDX = "DISTDX";
    public const string ATTR_DIST_INIZ = "DISTINIZ";
    public const string ATTR_DIST_FINE = "DISTFINE";
    public const string ATTR_DELTA_INIZ = "DELTAINIZ";
    public const string ATTR_DELTA_FINE = "DELTAFINE";
    public const string ATTR_SCASSOSX = "SCASSOSX";
    public const string ATTR_SCASSODX = "SCASSODX";
    /// <summary>
    /// MARCA1 and MARCA_1 differ only by the underscore, so they name two different attributes.
    /// </summary>
    public const string ATTR_MARCA = "MARCA";
    public const string ATTR_MARCA1 = "MARCA1";
    public const string ATTR_MARCA_1 = "MARCA_1";
    public const string ATTR_PROPS = "PROPERTIES";
    public const string ATTR_CODICE = "CODICE";
    public const string ATTR_VETRO = "VETRO";
    public const string ATTR_OPERAZIONI = "OPERAZIONI";

    // layer and blocks...
    public const string BLK_CELLULA = "cellula";
    public const string BLK_INTERCELLULA = "traverso_cellula";
    public const string BLK_OPELINE = "opeline";
    /// <summary>
    /// Two integer codes for kinds of block; they reuse 0 and 1, which other code groups below also
    /// use, so an int alone does not show which group it belongs to.
    /// </summary>
    public const int BLK_TYPE_TAMP_CELL = 0;
    public const int BLK_TYPE_TAMP_MT = 1;

    // extraction files names...
    public const string FILE_TEMPLATEACCESSORI_XLS = "ModelloEstrazioneAccessori.xls";
    public const string FILE_TEMPLATEDISTROACCESSORI_XLS = "ModelloDistribuzioneAccessori.xls";
    public const string FILE_TEMPLATESEZIONI_XLS = "ModelloEstrazioneSezioni.xls";
    public const string FILE_TEMPLATEMONTANTI_XLS = "ModelloEstrazioneMontanti.xls";
    public const string FILE_TEMPLATETRAVERSI_XLS = "ModelloEstrazioneTraversi.xls";
    public const string FILE_TEMPLATETAMP_MT_XLS = "ModelloEstrazioneTamponamenti.xls";
    public const string FILE_TEMPLATECELLULE_XLS = "ModelloEstrazioneCellule.xls";
    public const string FILE_TEMPLATECELLULEINLINEA_XLS = "ModelloEstrazioneCelluleDistintaHor.xls";
    public const string FILE_TEMPLATEINDICETAVOLE_XLS = "ModelloIndiceTavole.xls";
    public const string FILE_TEMPLATESHIPMENTLIST_XLS = "ModelloListaSpedizione.xls";
    public const string FILE_TEMPLATEELENCOGSK_XLS = "ModelloListaSpedizione_FENROTOR.xls";
    public const string FILE_DOCUMENTINDEX = "DocumentIndex.xls";
    public const string FILE_SHIPMENTLIST = "ShipmentList.xls";
    /// <summary>
    /// The only .csv name in this group; the rest are .xls workbooks.
    /// </summary>
    public const string FILE_SHIPMENTLISTBIW = "Issue D00.csv";
    public const string FILE_TEMPLATEANAG = "ModelloAnagrafica.xls";
    public const string FILE_TEMPLATEDIBA = "ModelloDiBa.xls";
    /// <summary>
    /// FILE_TEMPLATELIMA and FILE_TEMPLATELISTAMATERIALI at the end of this group hold the same
    /// file name, so both refer to one template.
    /// </summary>
    public const string FILE_TEMPLATELIMA = "ModelloListaMateriali.xls";
    public const string FILE_TEMPLATEOPERAZIONI_XLS = "ModelloEstrazioneOperazioni.xls";
    public const string FILE_TEMPLATELISTA = "ModelloLista.xls";
    public const string FILE_TEMPLATELISTATAGLIO = "ModelloListaTaglio.xls";
    public const string FILE_TEMPLATELISTAMATERIALI = "ModelloListaMateriali.xls";

    /// <summary>
    /// Output name patterns with three numeric slots: {0} and {1} are padded to two digits and {2}
    /// to four, so string.Format(FILE_CELLULE_XLS, 7, 12, 42) gives "Cellule 07-12-0042.xls". A
    /// wider value is not cut, so 123 in {0} prints as 123.
    /// </summary>
    public const string FILE_CELLULE_XLS = "Cellule {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_TAMPONAMENTI_XLS = "Tamponamenti {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_VETRI_XLS = "Vetri {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_ACCESSORI_XLS = "Accessori {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_SEZIONI_XLS = "Sezioni {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_MONTANTI_XLS = "Montanti {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_TRAVERSI_XLS = "Traversi {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_INDICETAVOLE_XLS = "IndiceTavole {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_ANAGRAFICATELEYA_XLS = "Anagrafica CLA {0:00}-{1:00}-{2:0000}.xls";
    /// <summary>
    /// The constant named with an XLSM ending still produces a name ending in .xls.
    /// </summary>
    public const string FILE_ANAGRAFICAFOCCHI_XLSM = "Anagrafica CLB {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_ANAGRAFICATOSONI_XLS = "Anagrafica CLC {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_ANAGRAFICASIMCO_XLS = "Anagrafica CLD {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_ANAGRAFICAPISA_XLS = "Anagrafica CLE {0:00}-{1:00}-{2:0000}.xls";
    /// <summary>
    /// The fixed text ends with a hyphen followed by a space, so arguments 1, 2 and 3 put "-
    /// 01-02-0003" into the name.
    /// </summary>
    public const string FILE_ANAGRAFICAAZA_XLS = "MasterDistinta-0000- {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_LISTATAGLIOTOSONI_XLS = "ListaTaglio CLC {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_LISTAMATERIALITOSONI_XLS = "ListaMateriali CLC {0:00}-{1:00}-{2:0000}.xls";
    /// <summary>
    /// Has no format slots, so the same file name results every time, and string.Format with extra
    /// arguments returns it unchanged.
    /// </summary>
    public const string FILE_ELENCO_FENROTOR_XLS = "WN158-02.21-LIS-0001-CLA-Drawing_list.xls";
    public const string FILE_OPERAZIONIMONTANTI_XLS = "Operazioni Montanti {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_OPERAZIONITRAVERSI_XLS = "Operazioni Traversi {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_OPERAZIONITAMPONAMENTI_XLS = "Operazioni Tamponamenti {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_OPERAZIONIABACHI_XLS = "Operazioni Abachi {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_MONTANTIOPERAZIONI_XLS = "Montanti e Operazioni {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_TRAVERSIOPERAZIONI_XLS = "Traversi e Operazioni {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_TAMPONAMENTIOPERAZIONI_XLS = "Tamponamenti e Operazioni {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_ABACHIOPERAZIONI_XLS = "Abachi e Operazioni {0:00}-{1:00}-{2:0000}.xls";
    /// <summary>
    /// These four put slot {3} before the numeric slots, yet it is still the fourth argument:
    /// string.Format(FILE_ACCESSORIMONTANTI_XLS, 7, 12, 42, "X") gives "Accessori Montanti X
    /// 07-12-0042.xls". Passing only three arguments throws a FormatException.
    /// </summary>
    public const string FILE_ACCESSORIMONTANTI_XLS = "Accessori Montanti {3} {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_ACCESSORITRAVERSI_XLS = "Accessori Traversi {3} {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_ACCESSORITAMPONAMENTI_XLS = "Accessori Tamponamenti {3} {0:00}-{1:00}-{2:0000}.xls";
    public const string FILE_ACCESSORIABACHI_XLS = "Accessori Abachi {3} {0:00}-{1:00}-{2:0000}.xls";

    /// <summary>
    /// List file names with six slots, the first padded to four digits and the rest to two, laid
    /// out as A-B-C (D.E.F); arguments 1 to 6 give "cTransmit List 0001-02-03 (04.05.06).lst".
    /// Unlike the .xls patterns, the four-digit slot comes first here.
    /// </summary>
    public const string FILE_CTRANSMIT_LIST = "cTransmit List {0:0000}-{1:00}-{2:00} ({3:00}.{4:00}.{5:00}).lst";
    public const string FILE_BATCH_LIST = "Batch List {0:0000}-{1:00}-{2:00} ({3:00}.{4:00}.{5:00}).lst";
    public const string FILE_GENABACHI_LIST = "Gen Abachi List {0:0000}-{1:00}-{2:00} ({3:00}.{4:00}.{5:00}).lst";
    public const string FILE_GENTAMP_LIST = "Gen Tamp List {0:0000}-{1:00}-{2:00} ({3:00}.{4:00}.{5:00}).lst";
    public const string FILE_GENMT_LIST = "Gen MonTrav List {0:0000}-{1:00}-{2:00} ({3:00}.{4:00}.{5:00}).lst";

    // profiles...
    public const string FOLDER_PROFILI = "Profilati";
    public const string FILE_ANGOLARI_AL = "Angolari_al.txt";
    public const string FILE_RETTANGOLARI_AL = "Rettangolari_al.txt";
    public const string FILE_PIATTI_AL = "Piatti_al.txt";
    public const string FILE_RETTANGOLARI_FE = "Rettangolari_fe.txt";
    public const string FILE_QUADRATI_FE = "Quadri_fe.txt";
    public const string FILE_TONDI_INOX = "Tondi_inox.txt";

    // suffix
    public const string  sfx_hor   = "_H";
    public const string  sfx_vert   = "_V";
    public const string  sfx_front   = "_F";
    public const string  sfx_3d   = "_3d";
    public const string  sfx_def   = "DEF";
    public const string  sfx_det   = "DET";
    public const string  sfx_frontale  = "FR";
    public const string  sfx_posteriore = "PO";
    public const string  sfx_dx = "DX";
    public const string  sfx_sx = "SX";
    public const string  sfx_top = "TOP";
    public const string  sfx_bottom = "BOT";

    // folder
    public const string FOLDER_MODELLI3D = "Modelli";

    // XData keys names...
    public const string KEY_prj_Commessa = "prj_Commessa";
    public const string KEY_prj_Committente = "prj_Committente";
    public const string KEY_prj_Titolo1 = "prj_Titolo1";
    public const string KEY_prj_Titolo2 = "prj_Titolo2";
    public const string KEY_prj_Descrizione1 = "prj_Descrizione1";
    public const string KEY_prj_Descrizione2 = "prj_Descrizione2";
    /// <summary>
    /// The stored key starts with opt_ even though the constant sits among the prj_ keys.
    /// </summary>
    public const string KEY_ndx_Col = "opt_IndexFileCol";
    public const string KEY_prj_Contractor = "prj_Contractor";
    public const string KEY_prj_ProjectCode = "prj_ProjectCode";
    public const string KEY_prj_FormatDiBa = "prj_FormatDiBa";
    public const string KEY_prj_CodeSep = "prj_CodeSep";
    public const string KEY_prj_LanguageCode = "prj_LanguageCode";
    public const string KEY_prj_DiBaUM = "prj_DiBaUM";

    public const string KEY_prj_FullTextIndex = "prj_FullTextIndex";
    public const string KEY_prj_FullTextLimit = "prj_FullTextLimit";
    public const string KEY_prj_FullTextIgnoreNum = "prj_FullTextIgnoreNum";

    /// <summary>
    /// Block-related keys; the stored text of each matches its constant name.
    /// </summary>
    public const string KEY_blk_BolloID = "blk_BolloID";
    public const string KEY_blk_BolloSezione = "blk_BolloSezione";
    public const string KEY_blk_BolloSezioneID = "blk_BolloSezioneID";
    public const string KEY_blk_BolloTags = "blk_BolloTags";

    public const string KEY_lay_FiloEsternoVetro = "lay_FiloEsternoVetro";
    public const string KEY_lay_AssiGriglia = "lay_AssiGriglia";
    public const string KEY_lay_Cellule = "lay_Cellule";
    public const string KEY_lay_Tamponamenti = "lay_Tamponamenti";
    public const string KEY_lay_MontantiTraversi = "lay_MontantiTraversi";
    public const string KEY_lay_MontantiTraversiTamponamenti = "lay_MontantiTraversiTamponamenti";
    public const string KEY_lay_Distro_MontantiTraversi = "lay_Distro_MontantiTraversi";
    /// <summary>
    /// The stored text is lay_Distro_TampMT, without the o that the constant name has.
    /// </summary>
    public const string KEY_lay_Distro_TampoMT = "lay_Distro_TampMT";

    public const string KEY_blk_NodoHor = "blk_NodoHor";
    public const string KEY_blk_Tamponamento = "blk_Tamponamento";
    public const string KEY_blk_Angolare = "blk_Angolare";
    public const string KEY_blk_Laterale = "blk_Laterale";
    public const string KEY_blk_Fold = "blk_Fold";
    public const string KEY_blk_Montante = "blk_Montante";
    public const string KEY_blk_Traverso = "blk_Traverso";
    public const string KEY_blk_NodoVert = "blk_NodoVert";
    public const string KEY_blk_TaglioMontante = "blk_TaglioMontante";

    /// <summary>
    /// These stored keys spell Abaci, not Abachi, and two also contain Tamp, so searching for the
    /// constant's name will not find the stored key.
    /// </summary>
    public const string KEY_opt_AbachiFormatoRevisione = "opt_AbaciFormatoRevisione";
    public const string KEY_opt_AbachiTestoRevisione = "opt_AbaciTampTestoRevisione";
    public const string KEY_opt_AbachiDataRevisione = "opt_AbaciTampDataRevisione";
    public const string KEY_opt_AbachiDisegnatore = "opt_AbaciDisegnatore";
    public const string KEY_blk_SezioneSingola = "blk_SezioneSingola";
    public const string KEY_blk_TitoloDinamico_Left = "blk_TitoloDinamico_Left";
    public const string KEY_blk_TitoloDinamico_Ctr = "blk_TitoloDinamico_Ctr";
    public const string KEY_blk_TitoloDinamico_Right = "blk_TitoloDinamico_Right";
    public const string KEY_blk_TestoBox = "blk_TestoBox";
    /// <summary>
    /// The stored key is the longer form blk_TestoDistribuzione.
    /// </summary>
    public const string KEY_blk_TestoDistrib = "blk_TestoDistribuzione";
    public const string KEY_blk_Asterisco = "blk_Asterisco";
    public const string KEY_blk_NoteAsola = "blk_NoteAsola";
    public const string KEY_blk_Triangolo = "blk_Triangolo";
    public const string KEY_blk_NoteAsolaInf = "blk_NoteAsolaInf";
    public const string KEY_blk_LeaderAsolaInf = "blk_LeaderAsolaInf";

    public const string KEY_blk_NotaCassone = "blk_NotaCassone";

    /// <summary>
    /// The mt, ab and ta groups repeat the suffixes xmin, xmax, ymin, ymax, style and detx1 to
    /// dety2, changing only the prefix. The mt group alone adds ylabels, xalign, four view flags
    /// and four hidesez flags.
    /// </summary>
    public const string KEY_opt_mt_xmin = "opt_mt_xmin";
    public const string KEY_opt_mt_xmax = "opt_mt_xmax";
    public const string KEY_opt_mt_ymin = "opt_mt_ymin";
    public const string KEY_opt_mt_ymax = "opt_mt_ymax";
    public const string KEY_opt_mt_ylabels = "opt_mt_ylabels";
    public const string KEY_opt_mt_xalign = "opt_mt_xalign";
    public const string KEY_opt_mt_viewsx = "opt_mt_viewsx";
    public const string KEY_opt_mt_viewdx = "opt_mt_viewdx";
    public const string KEY_opt_mt_viewfr = "opt_mt_viewfr";
    public const string KEY_opt_mt_viewpo = "opt_mt_viewpo";
    public const string KEY_opt_mt_style = "opt_mt_style";
    public const string KEY_opt_mt_detx1 = "opt_mt_detx1";
    public const string KEY_opt_mt_detx2 = "opt_mt_detx2";
    public const string KEY_opt_mt_dety1 = "opt_mt_dety1";
    public const string KEY_opt_mt_dety2 = "opt_mt_dety2";
    public const string KEY_opt_mt_hidesezsx = "opt_mt_hidesezsx";
    public const string KEY_opt_mt_hidesezfr = "opt_mt_hidesezfr";
    public const string KEY_opt_mt_hidesezdx = "opt_mt_hidesezdx";
    public const string KEY_opt_mt_hidesezpo = "opt_mt_hidesezpo";

    public const string KEY_opt_ab_xmin = "opt_ab_xmin";
    public const string KEY_opt_ab_xmax = "opt_ab_xmax";
    public const string KEY_opt_ab_ymin = "opt_ab_ymin";
    public const string KEY_opt_ab_ymax = "opt_ab_ymax";
    /// <summary>
    /// The ab and ta groups have a front-view height and width pair in place of the mt group's view
    /// keys.
    /// </summary>
    public const string KEY_opt_ab_viewfr_hgt = "opt_ab_viewfr_hgt";
    public const string KEY_opt_ab_viewfr_wdt = "opt_ab_viewfr_wdt";
    public const string KEY_opt_ab_style = "opt_ab_style";
    public const string KEY_opt_ab_detx1 = "opt_ab_detx1";
    public const string KEY_opt_ab_detx2 = "opt_ab_detx2";
    public const string KEY_opt_ab_dety1 = "opt_ab_dety1";
    public const string KEY_opt_ab_dety2 = "opt_ab_dety2";

    public const string KEY_opt_ta_xmin = "opt_ta_xmin";
    public const string KEY_opt_ta_xmax = "opt_ta_xmax";
    public const string KEY_opt_ta_ymin = "opt_ta_ymin";
    public const string KEY_opt_ta_ymax = "opt_ta_ymax";
    public const string KEY_opt_ta_viewfr_hgt = "opt_ta_viewfr_hgt";
    public const string KEY_opt_ta_viewfr_wdt = "opt_ta_viewfr_wdt";
    public const string KEY_opt_ta_style = "opt_ta_style";
    public const string KEY_opt_ta_detx1 = "opt_ta_detx1";
    public const string KEY_opt_ta_detx2 = "opt_ta_detx2";
    public const string KEY_opt_ta_dety1 = "opt_ta_dety1";
    public const string KEY_opt_ta_dety2 = "opt_ta_dety2";

    /// <summary>
    /// The sx and dx groups carry only the four bounds, with no style or detail keys.
    /// </summary>
    public const string KEY_opt_sx_xmin = "opt_sx_xmin";
    public const string KEY_opt_sx_xmax = "opt_sx_xmax";
    public const string KEY_opt_sx_ymin = "opt_sx_ymin";
    public const string KEY_opt_sx_ymax = "opt_sx_ymax";
    public const string KEY_opt_dx_xmin = "opt_dx_xmin";
    public const string KEY_opt_dx_xmax = "opt_dx_xmax";
    public const string KEY_opt_dx_ymin = "opt_dx_ymin";
    public const string KEY_opt_dx_ymax = "opt_dx_ymax";

    public const string KEY_lay_Materiali_Table = "lay_Materiali_Table";
    /// <summary>
    /// The stored text is singular: lay_Materiali_Leader.
    /// </summary>
    public const string KEY_lay_Materiali_Leaders = "lay_Materiali_Leader";
    public const string KEY_txt_Materiali_HeaderStyle = "txt_Materiali_HeaderStyle";
    public const string KEY_txt_Materiali_RowsStyle = "txt_Materiali_RowsStyle";
    public const string KEY_blk_Materiali_BlockId = "blk_Materiali_BlockId";
    public const string KEY_opt_Materiali_AllNumeric = "opt_Materiali_AllNumeric";
    public const string KEY_opt_Materiali_ShowId = "opt_Materiali_ShowId";
    public const string KEY_opt_Materiali_ColIdWdt = "opt_Materiali_ColIdWdt";
    public const string KEY_opt_Materiali_ColOthersWdt = "opt_Materiali_ColOthersWdt";
    public const string KEY_opt_Materiali_ArrowType = "opt_Materiali_ArrowType";
    public const string KEY_opt_Materiali_Header1 = "opt_Materiali_Header1";
    public const string KEY_opt_Materiali_Header2 = "opt_Materiali_Header2";
    public const string KEY_opt_Materiali_Header3 = "opt_Materiali_Header3";
    public const string KEY_opt_Materiali_Header4 = "opt_Materiali_Header4";

    /// <summary>
    /// Every key in this group is stored with a ctra_ prefix that the constant names leave out.
    /// </summary>
    public const string KEY_folder_Trasmissioni = "ctra_folder_Trasmissioni";
    public const string KEY_folder_FTP = "ctra_folder_FTP";
    public const string KEY_TransCodifica = "ctra_TransCodifica";
    public const string KEY_AutoPublish = "ctra_AutoPublish";
    public const string KEY_ListaDistribuzione = "ctra_ListaDistribuzione";
    public const string KEY_TestoMessaggio = "ctra_TestoMessaggio";
    public const string KEY_DriverPDF = "ctra_DriverPDF";
    public const string KEY_DriverDWF = "ctra_DriverDWF";
    public const string KEY_StilePlot = "ctra_StilePlot";
    public const string KEY_WebDAV_Address = "ctra_WebDAV_Address";
    public const string KEY_WebDAV_User = "ctra_WebDAV_User";
    public const string KEY_WebDAV_Password = "ctra_WebDAV_Password";

    public const string KEY_doc_DocMgrEnabled = "doc_DocMgrEnabled";
    public const string KEY_doc_TemplateRevFile = "doc_TemplateRevFile";
    /// <summary>
    /// Stored as doc_StrictUserAlt, with an r that the constant name lacks.
    /// </summary>
    public const string KEY_doc_StrictUseAlt = "doc_StrictUserAlt";
    public const string KEY_doc_AllowPublish = "doc_AllowPublish";
    public const string KEY_doc_ForcePublishUser = "doc_ForcePublishUser";
    public const string KEY_doc_ForceApproveUser = "doc_ForceApproveUser";
    public const string KEY_doc_ForceCheckUser = "doc_ForceCheckUser";

    /// <summary>
    /// These six defaults are static fields that are neither const nor readonly, so any code can
    /// reassign them and every later reader sees the new value.
    /// </summary>
    public static string DEFAULT_opt_Disegnatore = "LORLARIA";
    public static string DEFAULT_opt_TestoRevisione = "EMISSIONE";
    /// <summary>
    /// Two-slot pattern: string.Format(DEFAULT_doc_TemplateRevFile, "A12", 3) gives "A12 Rev3",
    /// with no padding on the revision.
    /// </summary>
    public static string DEFAULT_doc_TemplateRevFile = "{0} Rev{1}";
    /// <summary>
    /// Pads a revision number to two digits: 3 becomes "03", while 12 stays "12" and 123 stays
    /// "123".
    /// </summary>
    public static string DEFAULT_opt_FormatoRevisione = "{0:00}";
    /// <summary>
    /// A custom DateTime format string; MM means month and mm would mean minutes, so the case
    /// matters.
    /// </summary>
    public static string DEFAULT_opt_FormatoDataRev = "dd/MM/yyyy";
    /// <summary>
    /// Plain text with no format slots, so string.Format returns it unchanged.
    /// </summary>
    public static string DEFAULT_opt_FormatoNomeDis = "N.Cognome";

    public const string KEY_blk_ModelloTampMt = "blk_ModelloTampMt";
    public const string KEY_blk_ModelloMontanti = "blk_ModelloMontanti";
    public const string KEY_blk_ModelloTraversi = "blk_ModelloTraversi";
    /// <summary>
    /// Stored with an opt_MT_ prefix; the revision text and date keys also contain Tamp, so
    /// KEY_opt_TestoRevisione is stored as opt_MT_TampTestoRevisione.
    /// </summary>
    public const string KEY_opt_FormatoNomeDis = "opt_MT_FormatoNomeDis";
    public const string KEY_opt_FormatoDataRev = "opt_MT_FormatoDataRev";
    public const string KEY_opt_FormatoRevisione = "opt_MT_FormatoRevisione";
    public const string KEY_opt_FormatoCodice = "opt_MT_FormatoCodice";
    public const string KEY_opt_TestoRevisione = "opt_MT_TampTestoRevisione";
    public const string KEY_opt_DataRevisione = "opt_MT_TampDataRevisione";
    public const string KEY_opt_Disegnatore = "opt_MT_Disegnatore";
    public const string KEY_opt_RigeneraModello = "opt_MT_RigeneraModello";
    public const string KEY_opt_MantieniQta = "opt_MT_MantieniQta";
    
    public const string KEY_info_Materiale = "info_Materiale";
    public const string KEY_info_Trattamento = "info_Trattamento";
    public const string KEY_info_Serie = "info_Serie";

    /// <summary>
    /// These six end with an underscore, so each one is only the start of a key and needs more text
    /// appended to form a full key.
    /// </summary>
    public const string KEY_prof_sets = "prof_set_";
    public const string KEY_prof_keywords = "prof_keywords_";
    public const string KEY_prof_note = "prof_note_";
    public const string KEY_prof_from = "prof_from_";
    public const string KEY_prof_to = "prof_to_";
    public const string KEY_prof_note2 = "prof_note2_";

    /// <summary>
    /// Lower and upper bound keys for the same distance.
    /// </summary>
    public const string KEY_mont_min_dist = "mont_min_dist";
    public const string KEY_mont_max_dist = "mont_max_dist";

    public const string KEY_DisableProfiles = "chk_DisableProfiles";
    public const string KEY_DisableConnections = "chk_DisableConnections";
    public const string KEY_DisableIntersections = "chk_DisableIntersections";
    public const string KEY_EnableCodeSpaceFilling = "chk_EnableCodeSpaceFilling";
    public const string KEY_ExplodeMultipleOpsOnCheck = "chk_ExplodeMultipleOpsOnCheck";
    public const string KEY_RecoverVirtualCodeOnUpdate = "chk_RecoverVirtualCodeOnUpdate";
    public const string KEY_AutoRecalcCodes = "chk_AutoRecalcCodes";
    public const string KEY_HorizontalWins = "chk_HorizontalWins";
    /// <summary>
    /// The Prec keys pair an int_ key with a chk_ Half key for Tamp, Trav and Mont; the angle key
    /// PrecAng has no Half partner.
    /// </summary>
    public const string KEY_PrecAng = "int_PrecAng";
    public const string KEY_PrecTamp = "int_PrecTamp";
    public const string KEY_PrecTampHalf = "chk_PrecTampHalf";
    public const string KEY_PrecTrav = "int_PrecTrav";
    public const string KEY_PrecTravHalf = "chk_PrecTravHalf";
    public const string KEY_PrecMont = "int_PrecMont";
    public const string KEY_PrecMontHalf = "chk_PrecMontHalf";
    /// <summary>
    /// Layer and block-id keys that share chk_ prefixes with the flags above.
    /// </summary>
    public const string KEY_LayerNames = "chk_layer_names";
    public const string KEY_LayerUses = "chk_layer_uses";
    public const string KEY_LayerTypes = "chk_layer_types";
    public const string KEY_LayerLevels = "chk_layer_levels";
    public const string KEY_LayerProf = "chk_layer_prof";
    public const string KEY_LayerMarks = "chk_layer_marks";
    public const string KEY_LayerProps = "chk_layer_props";
    public const string KEY_BlockIdIds = "chk_blockid_ids";
    public const string KEY_BlockIdMarks = "chk_blockid_marks";
    public const string KEY_BlockIdProps = "chk_blockid_props";

    // XData...
    public const string ESTREMO_INIZ = "INIZ";
    public const string ESTREMO_FINE = "FINE";
    public const string ESTREMO_SUP = "SUP";
    public const string ESTREMO_INF = "INF";
    public const string ESTREMO_SX = "SX";
    public const string ESTREMO_DX = "DX";

    public const string LATO_TOP = "T";
    public const string LATO_BOTTOM = "B";
    public const string LATO_FRONT = "F";
    public const string LATO_POST = "P";
    public const string LATO_SX = "S";
    public const string LATO_DX = "D";
    /// <summary>
    /// Marker texts; SKIPOBJ holds SKIP_OBJECT, with an underscore and the full word.
    /// </summary>
    public const string VIRTUAL = "VIRTUAL";
    public const string NOCODE = "NOCODE";
    public const string SKIPOBJ = "SKIP_OBJECT";

    // lay coordinates...
    public const double SECT_DELTA_X = 5000;
    public const double SECT_DELTA_Y = -5000;
    public const double ABACHI_DELTA_X = 15000;

    // === constant used in code...

    public const int CELL_PIANA = 0;
    public const int CELL_ANGOLARE_ESTERNA = 1;
    public const int CELL_ANGOLARE_INTERNA = 2;

    public const int CELL_FULL_VIEW = 0;
    public const int CELL_LEFT_VIEW = 1;
    public const int CELL_RIGHT_VIEW = 2;

    public const int CELL_TELAIO_45 = 0;
    public const int CELL_TELAIO_MONT = 1;
    public const int CELL_TELAIO_TRAV = 2;

    /// <summary>
    /// Nine anchor positions numbered row by row from the bottom: code = 3 × row + column, with
    /// rows lower 0, mid 1 and upper 2, and columns left 0, center 1 and right 2. REF_MID_RIGHT is
    /// 3 × 1 + 2 = 5, and code / 3 and code % 3 give back the row and column.
    /// </summary>
    public const int REF_LOWER_LEFT = 0;
    public const int REF_LOWER_CENTER = 1;
    public const int REF_LOWER_RIGHT = 2;
    public const int REF_MID_LEFT = 3;
    public const int REF_MID_CENTER = 4;
    public const int REF_MID_RIGHT = 5;
    public const int REF_UPPER_LEFT = 6;
    public const int REF_UPPER_CENTER = 7;
    public const int REF_UPPER_RIGHT = 8;

    // elementi...

    public const int MT_MONTANTE = 0;
    public const int MT_TRAVERSO = 1;
    public const int MT_TAMPONAMENTO = 2;
    public const int MT_CELLULA = 3;

    // azione da intraprendere...
    public const int ACTION_NONE = 0;
    public const int ACTION_NEWCODE = 1;
    public const int ACTION_REPLACEDB = 2;
    public const int ACTION_FORCENEWCODE = 3;

    // operazioni su documenti...
    public const int RULE_ACTION_NONE = 0;
    public const int RULE_ACTION_ADD = 1;
    public const int RULE_ACTION_REMOVE = 2;
    public const int RULE_ACTION_MOVE = 3;

    /// <summary>
    /// Default group name and its Italian display description.
    /// </summary>
    public const String GROUP_DEFAULT = "Default";
    public const String GROUP_DEFAULT_DESCRIPTION = "Gruppo tavole predefinito";

    /// <summary>
    /// Document states numbered 0 to 6 in the order edit, checked, approved, published, retired,
    /// archived, offline. A new int field starts at 0, which is DOC_STATUS_EDIT, and a test such as
    /// status &gt;= DOC_STATUS_PUBLISHED depends on this order staying fixed.
    /// </summary>
    public const int DOC_STATUS_EDIT = 0;
    public const int DOC_STATUS_CHECKED = 1;
    public const int DOC_STATUS_APPROVED = 2;
    public const int DOC_STATUS_PUBLISHED = 3;
    public const int DOC_STATUS_RETIRED = 4;
    public const int DOC_STATUS_ARCHIVED = 5;
    public const int DOC_STATUS_OFFLINE = 6;

    /// <summary>
    /// Italian status messages; any comparison against them depends on the exact wording.
    /// </summary>
    public const string TYPE_ASSIGNED = "Codice associato correttamente";
    public const string TYPE_INCOHERENT = "Codici incoerenti con grafica ed operazioni";
    public const string TYPE_UNASSIGNED = "Codice non associato";
    public const string TYPE_INCOMPLETE = "Oggetti incompleti. In attesa di definizione.";

    /// <summary>
    /// Drawing-standard keys: the std_bDo keys name on/off options, and the three keys ending in an
    /// underscore are prefixes. Each _setup key begins with one of those prefixes, so a prefix
    /// match on std_colors_ also matches std_colors_setup.
    /// </summary>
    public const string KEY_std_bForceUse = "std_bForceUse";
      public const string KEY_std_bDoColors = "std_bDoColors";
      public const string KEY_std_bDoLayers = "std_bDoLayers";
      public const string KEY_std_bDoFormat = "std_bDoFormat";
      public const string KEY_std_bDoLTypes = "std_bDoLTypes";
      public const string KEY_std_dwg_format = "std_dwg_format";
      public const string KEY_std_lay_prefix = "std_lay_prefix";
      public const string KEY_std_colors = "std_colors_";
      public const string KEY_std_layers = "std_layers_";
      public const string KEY_std_ltypes = "std_ltypes_";
      public const string KEY_std_colors_setup = "std_colors_setup";
      public const string KEY_std_layers_setup = "std_layers_setup";
      public const string KEY_std_ltypes_setup = "std_ltypes_setup";
      /// <summary>
      /// Display names for save formats. DWG_FORMAT_CURRENT keeps the existing format, and every
      /// other name lists the releases it covers, with the constant named after the oldest of them.
      /// </summary>
      public const string DWG_FORMAT_CURRENT = "Lascia formato attuale";
      public const string DWG_FORMAT_2013 = "AutoCAD 2015-2014-2013";
      public const string DWG_FORMAT_2010 = "AutoCAD 2012-2011-2010";
      public const string DWG_FORMAT_2007 = "AutoCAD 2009-2008-2007";
      public const string DWG_FORMAT_2004 = "AutoCAD 2006-2005-2004";
      public const string DWG_FORMAT_2000 = "AutoCAD 2000";

      /// <summary>
      /// DXF display names follow the R release text and have no keep-current entry.
      /// </summary>
      public const string DXF_FORMAT_2010 = "AutoCAD DXF R2010";
      public const string DXF_FORMAT_2007 = "AutoCAD DXF R2007";
      public const string DXF_FORMAT_2004 = "AutoCAD DXF R2004";
      public const string DXF_FORMAT_2000 = "AutoCAD DXF R2000";
      public const string DXF_FORMAT_R14 = "AutoCAD DXF R14";

      /// <summary>
      /// Names of two further export formats, kept next to the drawing formats.
      /// </summary>
      public const string ACAD_FORMAT_ACIS = "ACIS";
      public const string ACAD_FORMAT_IGES = "IGES";
  }
}
