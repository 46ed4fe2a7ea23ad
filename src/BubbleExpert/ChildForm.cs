/*
 * Hosts one PDF document in an MDI child window and lets the user place numbered marker "bubbles"
 * on its pages. Each bubble is a group of separate PDF objects tied together only by name: a shape
 * "Bubble<n>_S", a text overlay "Bubble<n>_T" showing the number, and an optional leader arrow
 * "Bubble<n>_L". Other objects are renamed with the "BubbleExpertObject" prefix so name tests can
 * tell them apart. Mouse and key events from the PDF control are routed by the parent AppForm's
 * bubble and object action states to add, insert, select, align, delete, renumber or copy bubbles
 * and objects. Renumbering deletes and recreates bubbles under new names, and
 * setCurrentBubbleNumberNext then recomputes the number the next bubble will get. Colors are
 * swapped between ARGB and ABGR on every read from or write to the control, and the parent
 * reference is only set once the form has loaded.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace BubbleExpert
{

  /// <summary>
  /// Summary description for ChildForm.
  /// </summary>
  public class ChildForm : System.Windows.Forms.Form
  {

    /// <summary>
    /// Prefix of every bubble part name; the number and a two-character suffix follow it, e.g.
    /// "Bubble12_S", "Bubble12_T" and "Bubble12_L" for the shape, text and leader line of bubble
    /// 12. getBubbleNumber and all the name tests depend on this exact layout.
    /// </summary>
    public const string BUBBLE_NAME = "Bubble";
    /// <summary>
    /// Prefix given to objects that are not bubbles, by pdfCreator_FireNewObject and pasteObjects.
    /// "BubbleExpertObject" itself begins with "Bubble", so a plain prefix test would match it too;
    /// that is why the bubble tests also call isNonBubbleObject.
    /// </summary>
    public const string NON_BUBBLE_NAME = "BubbleExpertObject";

    /// <summary>
    /// Triangles are drawn 1.2 times the nominal size, and pentagons and hexagons 1.1 times, so the
    /// number fits inside. bubbleFormatFromShape divides these factors back out for triangles,
    /// pentagons and hexagons.
    /// </summary>
    public const float shapeFactorTriangle = 1.2f;
    public const float shapeFactorMultigon = 1.1f;
    /// <summary>
    /// Text overlays are 0.8 times the nominal shape size and centred on the same point, so a 30x30
    /// bubble gets a 24x24 text box.
    /// </summary>
    public const float shapeFactorText     = 0.8f;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label labelMouseX;
    private System.Windows.Forms.Label labelMouseY;
    private System.Windows.Forms.TextBox textBoxMouseX;
    private System.Windows.Forms.TextBox textBoxMouseY;
    /// <summary>
    /// Public so that AppForm and other child windows (through lastActiveChild) can run clipboard
    /// commands and read documents directly.
    /// </summary>
    public Amyuni.PDFCreator.PDFCreator pdfCreator;

    Amyuni.PDFCreator.IacBookmark   bookmarkBubbles = new Amyuni.PDFCreator.IacBookmark();
    /// <summary>
    /// Shared scratch list that getSelectedObjectsList clears and refills with every selected
    /// object on every page; setReadOnly and getBubblesList also clear it. Read it right after a
    /// refill, since other methods overwrite it.
    /// </summary>
    ArrayList   selectedObjects          = new ArrayList();

    public delegate void FormNotify(EventArgs args);
    /// <summary>
    /// Callback supplied by the creator of the form; it receives NotifyEventArgs messages on
    /// refresh and on selection changes, so it must be non-null before the control fires those
    /// events.
    /// </summary>
    FormNotify	parentNotify;

    /// <summary>
    /// Holds the selected bubble parts as last collected by the mouse handlers or
    /// selectSelectedBubbleParts. AppForm reads it through lastActiveChild for cut/copy and paste.
    /// It starts as null, and selectBubbles(ArrayList) calls Clear on it, so it must be assigned
    /// before that call.
    /// </summary>
    public ArrayList selectedBubbleList;
    /// <summary>
    /// Assigned only in ChildForm_Load from MdiParent; stays null before loading or when the MDI
    /// parent is not an AppForm, and nearly every bubble operation dereferences it.
    /// </summary>
    AppForm parent;

    /// <summary>
    /// Number the next added bubble receives. addBubble advances it by the increment when it uses
    /// this exact number, and setCurrentBubbleNumberNext recomputes it from the bubbles present
    /// after deletions and renumbering.
    /// </summary>
    public uint      currentBubbleNumber;
    public char      currentBubbleLetter;

    public Amyuni.PDFCreator.IacObject  selectedBubble;
    /// <summary>
    /// Set by pdfCreator_FireNewObject for every new object, whether the control created it or
    /// createNewObject forwarded it.
    /// </summary>
    public Amyuni.PDFCreator.IacObject  lastCreatedObject;
    public Amyuni.PDFCreator.IacObject  lastDeletedObject;
    /// <summary>
    /// Every object made through createNewObject is pushed here in creation order.
    /// </summary>
    public Stack                        objStack = new Stack();
    /// <summary>
    /// Document path as last saved successfully; SaveBE derives the ".be" name from it, so it must
    /// hold a name before SaveBE runs.
    /// </summary>
    public string                       m_filename;
    public int                          autoSaveCnt;
    /// <summary>
    /// True while setReadOnly(false) has unlocked every object; closeChild reads it to restore the
    /// same lock state after a cancelled close.
    /// </summary>
    public bool                         bEditAll;
    /// <summary>
    /// Re-entry guard for ChildForm_FormClosing, which calls Close again from inside the handler;
    /// while it is true the nested closing event does nothing, so the save question appears only
    /// once per close.
    /// </summary>
    public bool                         bClosing;

    /// <summary>
    /// The document stays bound to this stream for reading and later saving, so it is kept open
    /// until closeChild disposes it or Save replaces it with a stream for a new file name.
    /// </summary>
    private FileStream                  m_openedFileStream;

    /// <summary>
    /// Wires the form to the PDF control: InitializeComponent must run first because it creates
    /// pdfCreator, then every control event handler is registered here. The parent reference is not
    /// yet known at this point; it arrives in ChildForm_Load.
    /// </summary>
    public ChildForm(FormNotify formNotify)
    {
      parentNotify = formNotify;

      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // The license is set before any other call on the control, since the calls below already
      // operate on its document.
      pdfCreator.SetLicenseKey("Bubble Expert", "YOUR-AMYUNI-LICENSE-KEY");
      // Make pdfCreator use the form as parent window for the modal dialog boxes
      pdfCreator.Parent = this;
      //
      // Register the event handlers implemented in this class
      //
      pdfCreator.FireBeforeDelete  += new Amyuni.PDFCreator.OnFireBeforeDeleteDelegate(this.pdfCreator_FireBeforeDelete);
      pdfCreator.FireRefresh       += new Amyuni.PDFCreator.OnFireRefreshDelegate(this.pdfCreator_FireRefresh);
      pdfCreator.FireClickHyperlink+= new Amyuni.PDFCreator.OnFireClickHyperlinkDelegate(this.pdfCreator_FireClickHyperlink);
      pdfCreator.FirePrintPage     += new Amyuni.PDFCreator.OnFirePrintPageDelegate    (this.pdfCreator_FirePrintPage);
      pdfCreator.FireActivateObject+= new Amyuni.PDFCreator.OnFireActivateObjectDelegate(pdfCreator_FireActivateObject);
      pdfCreator.FireContextSensitiveMenu += new Amyuni.PDFCreator.OnFireContextSensitiveMenuDelegate(pdfCreator_FireContextSensitiveMenu);
      pdfCreator.FireLoadPage      += new Amyuni.PDFCreator.OnFireLoadPageDelegate(pdfCreator_FireLoadPage);
      pdfCreator.FireMouseDown     += new Amyuni.PDFCreator.OnFireMouseDownDelegate(pdfCreator_FireMouseDown);
      pdfCreator.FireMouseUp       += new Amyuni.PDFCreator.OnFireMouseUpDelegate(pdfCreator_FireMouseUp);
      pdfCreator.FireKeyDown       += new Amyuni.PDFCreator.OnFireKeyDownDelegate(pdfCreator_FireKeyDown);
      pdfCreator.FireKeyUp         += new Amyuni.PDFCreator.OnFireKeyUpDelegate(pdfCreator_FireKeyUp);
      pdfCreator.FireMouseRightButtonDown += new Amyuni.PDFCreator.OnFireMouseRightButtonDownDelegate(pdfCreator_FireMouseRightButtonDown);
      pdfCreator.FireMouseMove += new Amyuni.PDFCreator.OnFireMouseMoveDelegate(pdfCreator_FireMouseMove);
      pdfCreator.FireNewObject     += new Amyuni.PDFCreator.OnFireNewObjectDelegate(pdfCreator_FireNewObject);
      pdfCreator.FireObjectTextChange += new Amyuni.PDFCreator.OnFireObjectTextChangeDelegate(pdfCreator_FireObjectTextChange);
      pdfCreator.FireSavePage      += new Amyuni.PDFCreator.OnFireSavePageDelegate(pdfCreator_FireSavePage);
      pdfCreator.FireSelectedObjectChange2 +=new Amyuni.PDFCreator.OnFireSelectedObjectChange2Delegate(pdfCreator_FireSelectedObjectChange2);
      pdfCreator.FireSelectedObjectChange  +=new Amyuni.PDFCreator.OnFireSelectedObjectChangeDelegate(pdfCreator_FireSelectedObjectChange);
      pdfCreator.FireEvaluateExpression    +=new Amyuni.PDFCreator.OnFireEvaluateExpressionDelegate(pdfCreator_FireEvaluateExpression);
      pdfCreator.FireProcessingProgress    +=new Amyuni.PDFCreator.OnFireProcessingProgressDelegate(pdfCreator_FireProcessingProgress);

      // Stops the control from saving the PDF on its own, so writes only happen through Save.
      pdfCreator.DoCommandTool(Amyuni.PDFCreator.IacCommandTool.actXCommandToolPDFAutoSaveInhibit);
      pdfCreator.MeasurementUnit = 0;

      Amyuni.PDFCreator.IacAttribute   o;

      // we want to use ctrl+plus and ctrl+minus to zoom (instead of -and= only)
      o = pdfCreator.Document.AttributeByName("ZoomWithCtrlPlusMinusZero");
      // Setting the document attribute to 1 switches on Ctrl+Plus, Ctrl+Minus and Ctrl+Zero
      // zooming for this document.
      o.Value = 1;
    }


    /// <summary>
    /// Opens or creates the file with read/write access and binds the document to the stream
    /// through OpenEx with an empty password. A path that does not exist yields a new empty file.
    /// Any exception is shown in a message box and false is returned; a false result from OpenEx is
    /// returned as is, with the stream still kept in m_openedFileStream.
    /// </summary>
    public bool Open( string filename) 
    {
      bool    b = false;

      try 
      {
        string    csPassword = "";

        // The stream is deliberately not disposed here: the document keeps using it, and Save
        // writes back into it when the name is unchanged.
        m_openedFileStream = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.ReadWrite);

        b = pdfCreator.Document.OpenEx( m_openedFileStream, csPassword);
      } 
      catch (Exception e) 
      {
        MessageBox.Show( e.Message);
      }

      return b;
    }

    /// <summary>
    /// Closes the window through the normal FormClosing path, which may ask to save. Everything is
    /// unlocked first and the earlier lock state is restored if the user cancels, so the document
    /// is saved unlocked and a cancelled close leaves locks as they were.
    /// </summary>
    public void closeChild()
    {
      // Kept in a local because setReadOnly overwrites bEditAll; with editAll false, the restore
      // below calls setReadOnly(true) and locks the non-bubble objects again.
      bool    editAll = bEditAll;
      setReadOnly( false);

      Close();

      // A cancelled close keeps the window, its file and its locks
      //
      if( !IsDisposed)
      {
        setReadOnly( !editAll);
        return;
      }

      // Close opened file now, after the save that closing may ask for, to avoid an additional
      // call to Document.Close() later
      //
      if( m_openedFileStream != null)  m_openedFileStream.Dispose();
    }

    /// <summary>
    /// Writes the document and makes the written file the current one. With no stream yet, a new
    /// file is created and kept; with a different name, the document is written to a new stream,
    /// the old stream is disposed and the new one kept; with the same name, the existing stream is
    /// written again. Success updates m_filename and the window title; failure or an exception
    /// shows a message box and returns false.
    /// </summary>
    public bool Save(string csFilename)
    {
      bool    b = false;

      try 
      {
        // If not PDF has been opened, we should ask for a filename before saving
        //
        if( m_openedFileStream == null) 
        {
          m_openedFileStream = new FileStream( csFilename, FileMode.Create, FileAccess.Write);
          b = pdfCreator.Document.Save( m_openedFileStream, 0);
        } 
        else if( csFilename != m_openedFileStream.Name) 
        {
          // FileMode.Create truncates an existing file at that path, so saving over another file
          // replaces its whole content.
          FileStream    saveFileStream = new FileStream( csFilename, FileMode.Create, FileAccess.Write);

          b = pdfCreator.Document.Save( saveFileStream, 0);

          // Close original PDF
          //
          m_openedFileStream.Dispose();

          // Use saved file as the new PDF now
          //
          m_openedFileStream = saveFileStream;

        } 
        else 
        {
          b = pdfCreator.Document.Save( m_openedFileStream, 0);
        }

        if (!b) 
        {
          MessageBox.Show( "Error Saving File");
        }
        else 
        {
          // Only a successful write changes the name, so a failed Save As leaves the window titled
          // with the previous file.
          this.Text = m_filename = csFilename;
        }
      }
      catch (Exception e) 
      {
        MessageBox.Show( e.Message);
      }

      return b;
    }

    /// <summary>
    /// Saves under the current name with ".pdf" replaced by ".be" unless the name already contains
    /// ".be": "plan.pdf" becomes "plan.be" and "plan.be" is kept. A name without either text is
    /// left unchanged by Replace, so it is saved under the same name.
    /// </summary>
    public bool SaveBE()
    {
      string   strfileBE = m_filename;

      // IndexOf matches ".be" anywhere in the path, so "a.best.pdf" already counts as a .be name
      // and is saved unchanged.
      if (strfileBE.IndexOf(".be") == -1)
        {
          strfileBE = m_filename.Replace(".pdf",".be");
        }

      return Save(strfileBE);
    }

    /// <summary>
    /// Asks for a .be file name; choosing the current name goes through SaveBE, and any other name
    /// is passed straight to Save, which then makes it the document's file.
    /// </summary>
    public void SaveAsBE()
    {
      System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

      saveFileDialog1.Filter = "be files (*.be)|*.be";
      saveFileDialog1.FilterIndex = 1 ;
      saveFileDialog1.RestoreDirectory = true ;
      if(saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      { 
        if (saveFileDialog1.FileName == m_filename) 
        {
          SaveBE();
        }
        else
        { 
          Save(saveFileDialog1.FileName);
        }
      }        
    }

    /// <summary>
    /// Asks for a target name with this window as owner and saves there; a cancelled dialog writes
    /// nothing.
    /// </summary>
    public void SaveAsPDF()
    {
      System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
      
      saveFileDialog1.Filter = "pdf files (*.pdf)|*.pdf|All files (*.*)|*.*" ;
      saveFileDialog1.FilterIndex = 1 ;
      saveFileDialog1.RestoreDirectory = true ;

      if(saveFileDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
      { 
        Save(saveFileDialog1.FileName);
      }      
    }

    /// <summary>
    /// Maps an object type value to a short lowercase label; values missing from the switch return
    /// an empty string. The overload taking an IacObject returns different labels and is the one
    /// used when naming objects.
    /// </summary>
    public string getObjectTypeString(Amyuni.PDFCreator.IacObjectType type)
    {
      string s="";
      switch (type)
      {
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeUnknown:
              s = "unknown";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeLine:
              s = "line";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeRectangle:
              s = "rectangle";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeRoundedRectangle:
              s = "rounded rectangle";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeEllipse:
              s = "ellipse";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeText:
              s = "text";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeField:
              s = "text input";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeImage:
              s = "picture";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypePolygon:
              s = "polygon";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeFreehand:
              s = "freehand";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeSection:
              s = "section";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeTable:
              s = "table";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeExcel:
              s = "excel";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeWord:
              s = "word";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeGraph:
              s = "graph";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeOLE:
              s = "OLE";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeCheckbox:
              s = "checkbox";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeNote:
              s = "sticky note";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeHighlight:
              s = "highlight";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeSelection:
              s = "selection";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeDocument:
              s = "document";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypePage:
              s = "page";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeRow:
              s = "row";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeCell:
              s = "cell";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeFont:
              s = "font";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypePageNumbers:
              s = "page numbers";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeArrow:
              s = "arrow";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeDefault:
              s = "default attributes";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeExternal:
              s = "external";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeSign:
              s = "signature";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeAnnotation:
              s = "annotation";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeLayer:
              s = "layer";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeErrorLog:
              s = "error";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeAttachment:
              s = "attachment";
              break;
          case Amyuni.PDFCreator.IacObjectType.actObjectTypeBarcode:
              s = "barcode";
              break;
      }
      return s;
    }

    /// <summary>
    /// Returns the result of AddAttribute on the object unchanged.
    /// </summary>
    public bool addCustomAttribute(Amyuni.PDFCreator.IacObject o, string customAttribute, Amyuni.PDFCreator.IacAttributeType atype)
    {
      return o.AddAttribute(customAttribute, atype);
    }

    /// <summary>
    /// Creates an object on the given page and then calls pdfCreator_FireNewObject itself with the
    /// new object, so objects made in code get the same default styling as objects the control
    /// creates. Names starting with "Bubble" survive that handler, so bubble parts keep their given
    /// names. A null result is returned without pushing or notifying.
    /// </summary>
    public Amyuni.PDFCreator.IacObject createNewObject(Amyuni.PDFCreator.IacObjectType type, string name, int nPageNumber)
    {
      Amyuni.PDFCreator.IacObject o;

      o = pdfCreator.Document.GetPage(nPageNumber).CreateObject(type, name);

      if (o != null)
      {
        objStack.Push(o);

        Amyuni.PDFCreator.IacEventArgs e = new Amyuni.PDFCreator.IacEventArgs();
        e.acObject = o;
        pdfCreator_FireNewObject(this, e);
      }

      return o;
    }


    /// <summary>
    /// Returns the value of the current page's "Objects" attribute as an ArrayList, in the page's
    /// object order; the hit-test methods reverse it to look at the last entries first.
    /// </summary>
    public ArrayList getCurrentObjectList()
    {
      Amyuni.PDFCreator.IacPage     page = pdfCreator.Document.GetPage(pdfCreator.Document.CurrentPageNumber);
      Amyuni.PDFCreator.IacAttribute attr = page.AttributeByName("Objects");

      return (ArrayList)attr.Value;
    }

    /// <summary>
    /// Same as the overload above for an explicit page number; callers loop pages from 1 to
    /// PageCount.
    /// </summary>
    public ArrayList getCurrentObjectList(int pgNum)
    {
      Amyuni.PDFCreator.IacPage     page = pdfCreator.Document.GetPage(pgNum);
      Amyuni.PDFCreator.IacAttribute attr = page.AttributeByName("Objects");

      return (ArrayList)attr.Value;
    }

    /// <summary>
    /// Splits a 0xAARRGGBB value into bytes: 0xFF336699 gives alpha 255, red 0x33, green 0x66 and
    /// blue 0x99.
    /// </summary>
    public Color UintToColor(uint uColor)
    {
      byte b_DotNetAPI_Alpha = (byte)(uColor >> 24);
      byte b_DotNetAPI_Red   = (byte)(uColor >> 16); 
      byte b_DotNetAPI_Green = (byte)(uColor >> 8); 
      byte b_DotNetAPI_Blue =  (byte)(uColor); 

      return Color.FromArgb(b_DotNetAPI_Alpha, b_DotNetAPI_Red, b_DotNetAPI_Green, b_DotNetAPI_Blue);
    }

    /// <summary>
    /// Swaps the red and blue bytes and keeps alpha and green, turning the ARGB values held in
    /// BubbleFormat into the byte order written to the control: 0xFF112233 becomes 0xFF332211.
    /// </summary>
    public uint UintToABGR(uint uColor)
    {
      uint    uABGR;
      uint    uDotNetAPI_Alpha;
      uint    uDotNetAPI_Red;
      uint    uDotNetAPI_Green;
      uint    uDotNetAPI_Blue;
      uint    uCmdrAPI_Alpha;
      uint    uCmdrAPI_Blue;
      uint    uCmdrAPI_Green;
      uint    uCmdrAPI_Red;

      uDotNetAPI_Alpha = uColor >> 24;
      uDotNetAPI_Red   = (uColor >> 16) & 0xFF;
      uDotNetAPI_Green = (uColor >> 8)  & 0xFF;
      uDotNetAPI_Blue =  (uColor)       & 0xFF;

      uCmdrAPI_Alpha = uDotNetAPI_Alpha << 24;
      uCmdrAPI_Red   = uDotNetAPI_Red;
      uCmdrAPI_Green = uDotNetAPI_Green << 8;
      uCmdrAPI_Blue  = uDotNetAPI_Blue  << 16;

      uABGR = uCmdrAPI_Alpha | uCmdrAPI_Blue | uCmdrAPI_Green | uCmdrAPI_Red; 

      return uABGR;
    }

    /// <summary>
    /// Performs the same byte swap in the other direction for colors read from the control; since
    /// the swap is its own inverse, 0xFF332211 comes back as 0xFF112233.
    /// </summary>
    private uint ABGRToUint(uint uABGRColor)
    {
      uint    uColor;
      uint    uDotNetAPI_Alpha;
      uint    uDotNetAPI_Red;   
      uint    uDotNetAPI_Green;
      uint    uDotNetAPI_Blue;  
      uint    uCmdrAPI_Alpha;  
      uint    uCmdrAPI_Blue;   
      uint    uCmdrAPI_Green;  
      uint    uCmdrAPI_Red;    

      uCmdrAPI_Alpha = uABGRColor >> 24;
      uCmdrAPI_Red   = (uABGRColor >> 16)  & 0xFF;
      uCmdrAPI_Green = (uABGRColor >>  8 ) & 0xFF;
      uCmdrAPI_Blue  = (uABGRColor       ) & 0xFF;
    
      uDotNetAPI_Alpha = uCmdrAPI_Alpha << 24;
      uDotNetAPI_Red   = uCmdrAPI_Red; 
      uDotNetAPI_Green = uCmdrAPI_Green << 8;       
      uDotNetAPI_Blue  = uCmdrAPI_Blue  << 16; 

      uColor = uDotNetAPI_Alpha | uDotNetAPI_Red | uDotNetAPI_Green | uDotNetAPI_Blue; 

      return uColor;
    }

    /// <summary>
    /// True only for a bubble's shape part: the name is longer than "Bubble", starts with it, is
    /// not a BubbleExpertObject name and contains "_S". "Bubble7_S" passes and "Bubble7_T" does
    /// not.
    /// </summary>
    public bool isBubbleShape(Amyuni.PDFCreator.IacObject o)
    {
        return (o.Name.Length > BUBBLE_NAME.Length) && (o.Name.Substring(0, BUBBLE_NAME.Length) == BUBBLE_NAME) && !isNonBubbleObject(o) && (o.Name.Contains("_S"));
    }
    
    /// <summary>
    /// True for any bubble part (shape, text or leader line) and false for null, for names that are
    /// only "Bubble", and for BubbleExpertObject names.
    /// </summary>
    public bool isBubblePiece(Amyuni.PDFCreator.IacObject o)
    {
        return (o != null) && (o.Name.Length > BUBBLE_NAME.Length) && !isNonBubbleObject(o) && (o.Name.Substring(0, BUBBLE_NAME.Length) == BUBBLE_NAME);
    }
    
    /// <summary>
    /// Requires the name to be strictly longer than the prefix, so an object named exactly
    /// "BubbleExpertObject" does not count.
    /// </summary>
    public bool isNonBubbleObject(Amyuni.PDFCreator.IacObject o)
    {
        return (o.Name.Length > NON_BUBBLE_NAME.Length) && (o.Name.Substring(0, NON_BUBBLE_NAME.Length) == NON_BUBBLE_NAME);
    }
    
    /// <summary>
    /// Reads the digits between "Bubble" and the first underscore: "Bubble12_S" gives Substring(6,
    /// 8 - 6) = "12", so 12. A name without an underscore produces a negative length, and non-digit
    /// text makes Convert.ToInt32 throw a FormatException.
    /// </summary>
    public int getBubbleNumber(string s)
    {
        return Convert.ToInt32(s.Substring(BUBBLE_NAME.Length, s.IndexOf('_') - BUBBLE_NAME.Length));
    }

    /// <summary>
    /// Rebuilds a BubbleFormat from an existing shape and its "_T" and "_L" partners so that
    /// recreated bubbles keep their look. Colors are read back through ABGRToUint, polygon sizes
    /// are divided back to nominal size, and whatever the PDF cannot supply (numbering settings,
    /// missing text or line) comes from parent.bubbleFormat. It must run before the shape or text
    /// is deleted.
    /// </summary>
    private BubbleFormat bubbleFormatFromShape(Amyuni.PDFCreator.IacObject oShape)
    {
        Amyuni.PDFCreator.IacObject oText, oArrow;
       
        string                      s, sShapeBase;
        BubbleFormat                bubbleFormat = new BubbleFormat();
        int                         uColor;
        float                       fWidth;

        Amyuni.PDFCreator.IacAttribute attrObjectType = oShape.AttributeByName("ObjectType");
        Amyuni.PDFCreator.IacAttribute attrFrameType  = oShape.AttributeByName("FrameType");
        Amyuni.PDFCreator.IacObjectType eObjectType;
        int                         uFrameType; 

        sShapeBase = oShape.Name;
        // Name of the matching text part, e.g. "Bubble4_S" gives "Bubble4_T".
        s = sShapeBase.Replace("_S", "_T");

        // Get Common properties
        // fill and stroke color
        uColor = (int)oShape.AttributeByName("BackColor").Value;
        bubbleFormat.uFillColor = ABGRToUint((uint)uColor);
        uColor = (int)oShape.AttributeByName("StrokeColor").Value;
        bubbleFormat.uStrokeColor = ABGRToUint((uint)uColor);

        // stroke width
        fWidth = (float)oShape.AttributeByName("StrokeWidth").Value;
        bubbleFormat.fStrokeWidth = fWidth;

        // width and height
        bubbleFormat.fShapeWidth = oShape.Coordinates.Width;
        bubbleFormat.fShapeHeight = oShape.Coordinates.Height;

        // Get shape type
        if ((attrObjectType != null) && (attrFrameType != null))
        {
            eObjectType = (Amyuni.PDFCreator.IacObjectType)attrObjectType.Value;
            uFrameType = (int)attrFrameType.Value;

            switch (eObjectType)
            {
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeUnknown:
                    bubbleFormat.shape = BubbleFormat.shapesENUM.none;	// none
    	            break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeRectangle:
                    if (uFrameType == 1)            // actRectangle
                    {
                        bubbleFormat.shape = BubbleFormat.shapesENUM.rectangle;	// rectangle
                    }
                    else if (uFrameType == 2)       // actEllipse
                    {
                        // A circle only when width and height are exactly equal; a 30x31 ellipse
                        // stays an ellipse.
                        bubbleFormat.shape = (bubbleFormat.fShapeWidth == bubbleFormat.fShapeHeight) ? BubbleFormat.shapesENUM.circle : BubbleFormat.shapesENUM.ellipse;	// circle/ellipse
                    }
                    else if (uFrameType == 3)       // actRoundedRect
                    {
                        bubbleFormat.shape = BubbleFormat.shapesENUM.roundedRect;	// rounded rectangle
                    }
                    else
                    {
                        bubbleFormat.shape = BubbleFormat.shapesENUM.rectangle;
                    }
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeRoundedRectangle:
                    bubbleFormat.shape = BubbleFormat.shapesENUM.roundedRect;	// rounded rectangle
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeEllipse:
                    bubbleFormat.shape = (bubbleFormat.fShapeWidth == bubbleFormat.fShapeHeight) ? BubbleFormat.shapesENUM.circle : BubbleFormat.shapesENUM.ellipse;	// circle/ellipse
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypePolygon:
                    // For polygons the variable is reused to hold the vertex count, which
                    // addBubble sets to 3, 5 or 6.
                    uFrameType = (int)oShape.AttributeByName("Points").Value;
                    if (uFrameType == 3)
                    {
                        bubbleFormat.shape = BubbleFormat.shapesENUM.triangle;	// triangle
                        // Undoes the enlargement addBubble applies: a triangle drawn 36 wide is
                        // stored as nominal 30 (36 / 1.2), and addBubble multiplies by 1.2 again
                        // on recreation, giving 36 once more.
                        bubbleFormat.fShapeWidth /= shapeFactorTriangle;
                        bubbleFormat.fShapeHeight /= shapeFactorTriangle;
                    }
                    else if (uFrameType == 5)
                    {
                        bubbleFormat.shape = BubbleFormat.shapesENUM.pentagon;	// pentagon
                        bubbleFormat.fShapeWidth /= shapeFactorMultigon;
                        bubbleFormat.fShapeHeight /= shapeFactorMultigon;
                    }
                    else if (uFrameType == 6)
                    {
                        bubbleFormat.shape = BubbleFormat.shapesENUM.hexagon;	// hexagon
                        bubbleFormat.fShapeWidth /= shapeFactorMultigon;
                        bubbleFormat.fShapeHeight /= shapeFactorMultigon;
                    }
                    else
                    {
                        bubbleFormat.shape = BubbleFormat.shapesENUM.none;
                    }
                    break;
                // Other object types leave shape at the value the new BubbleFormat started with.
                default:
                    break;
            }
        }
        else
        {
            bubbleFormat.shape = BubbleFormat.shapesENUM.none;
        }

        // bubble start number, bubble increment, and  sub bubble start letter - get from app form 
        bubbleFormat.uStartNumber = parent.bubbleFormat.uStartNumber;
        bubbleFormat.uNumberIncrement = parent.bubbleFormat.uNumberIncrement;
        bubbleFormat.sSubStartLetter = parent.bubbleFormat.sSubStartLetter;

        // Get font properties from the text of the bubble
        oText = pdfCreator.Document.ObjectByName(s);
        if (oText != null)
        {
            int             nFontColor;
            string          sFontProperties;
            int             nComma1, nComma2, nComma3;
            string          sBold;
            string          sFontName;
            string          sFontSize;

            nFontColor = (int)oText.AttributeByName("TextColor").Value;
            bubbleFormat.uFontColor = ABGRToUint((uint)nFontColor);

            // Expects the text font as comma-separated name, size and weight, the layout addBubble
            // writes. For "Arial, 12, 400, 0, 0" the commas sit at 5, 9 and 14, giving name
            // "Arial", size " 12" and weight " 400"; the conversions accept the leading spaces.
            // Fewer than three commas make IndexOf return -1 and the Substring calls throw.
            sFontProperties = (string)oText.AttributeByName("TextFont").Value;
            nComma1 = sFontProperties.IndexOf(',');
            sFontName = sFontProperties.Substring(0, nComma1);      // font name
            nComma2 = sFontProperties.IndexOf(',', nComma1 + 1);
            sFontSize= sFontProperties.Substring(nComma1 + 1 , nComma2-nComma1-1);      // font size
            nComma1 = nComma2 + 1;
            nComma3 = sFontProperties.IndexOf(',', nComma1);
            sBold = sFontProperties.Substring(nComma1, nComma3-nComma1);     // font weight

            bubbleFormat.sFont = sFontName;
            bubbleFormat.fFontSize = (float)Convert.ToDouble(sFontSize);
            bubbleFormat.uWeight = (uint)Convert.ToInt32(sBold);        // font weight
            bubbleFormat.bItalic = false;                               // not read from the pdf
            bubbleFormat.bUnderline = false;                            // not read from the pdf
        }
        else
        {
            // A bubble without a text part inherits every font setting from the application
            // format.
            bubbleFormat.uFontColor = parent.bubbleFormat.uFontColor;
            bubbleFormat.sFont = parent.bubbleFormat.sFont;
            bubbleFormat.fFontSize = parent.bubbleFormat.fFontSize;
            bubbleFormat.uWeight = parent.bubbleFormat.uWeight;
            bubbleFormat.bItalic = parent.bubbleFormat.bItalic;
            bubbleFormat.bUnderline = parent.bubbleFormat.bUnderline;
        }

        // Get leader line properties
        s = sShapeBase.Replace("_S", "_L");                     // leader line object name
        // The leader line's name comes from the shape's name, just as the text's name does.
        oArrow = pdfCreator.Document.ObjectByName(s);
        if (oArrow != null)
        {
            bubbleFormat.uStrokeColorLL = ABGRToUint((uint)oArrow.AttributeByName("StrokeColor").Value);
            bubbleFormat.fStrokeWidthLL = (float)oArrow.AttributeByName("ArrowWidth").Value;
            bubbleFormat.fArrowHeadWidthLL = (float)oArrow.AttributeByName("ArrowHeadWidth").Value;
        }
        else
        {
            bubbleFormat.uStrokeColorLL = parent.bubbleFormat.uStrokeColorLL;
            bubbleFormat.fStrokeWidthLL = parent.bubbleFormat.fStrokeWidthLL;
            bubbleFormat.fArrowHeadWidthLL = parent.bubbleFormat.fArrowHeadWidthLL;
        }

        // change future bubbles
        bubbleFormat.bChangeFuture = parent.bubbleFormat.bChangeFuture;

        bubbleFormat.customColors = parent.bubbleFormat.customColors;

        return bubbleFormat;
    }

    /// <summary>
    /// Adds a sub-label to the bubble on top at the click point. getTopBubbleAtLocation returns
    /// that bubble's shape, text and line, but only the shape passes isBubbleShape, so at most one
    /// dialog opens. On OK with a non-empty label the text becomes number plus label, e.g. 12 and
    /// "a" give "12a"; object names are untouched, so getBubbleNumber still reads 12.
    /// </summary>
    public void addSubBubble(int x, int y)
    {
        ArrayList bubbleList = getTopBubbleAtLocation(x, y);
        
        foreach (Amyuni.PDFCreator.IacObject topBubble in bubbleList)
        {
            if (topBubble != null && isBubbleShape(topBubble))
            {
                using (frmSubBubble frm = new frmSubBubble(this))
                {
                    Amyuni.PDFCreator.IacObject oText = pdfCreator.Document.ObjectByName(topBubble.Name.Replace("_S", "_T"));
                    if (frm.ShowDialog(this) == DialogResult.OK && frm.subLabel != "" && oText != null)
                    {
                        oText.AttributeByName("Text").Value = getBubbleNumber(topBubble.Name) + frm.subLabel;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates the shape "Bubble&lt;n&gt;_S" and text "Bubble&lt;n&gt;_T" centred on (x, y) and
    /// returns them as a two-element list whose text entry may be null; if the shape cannot be
    /// created the list is empty. With bSelect both parts are selected and selectedBubble points at
    /// the new shape, which the renumbering methods use to name recreated leader lines.
    /// </summary>
    public ArrayList addBubble(int x, int y, uint bubbleNumber, int nPageNumber, BubbleFormat bubbleFormat, bool bSelect = false)
    {
      Amyuni.PDFCreator.IacObject     oShape, oText;
      Rectangle                       box;
      ArrayList                       newBubbleList = new ArrayList();

      string                          sBubble = BUBBLE_NAME;
      string                          sNumber = bubbleNumber.ToString();

      if ((bubbleFormat.shape == BubbleFormat.shapesENUM.circle) || (bubbleFormat.shape == BubbleFormat.shapesENUM.ellipse))
      {
          oShape = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeEllipse, sBubble + sNumber + "_S", nPageNumber);
      }
      else if (bubbleFormat.shape == BubbleFormat.shapesENUM.rectangle)
      {
          oShape = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeRectangle, sBubble + sNumber + "_S", nPageNumber);
      }
      else if (bubbleFormat.shape == BubbleFormat.shapesENUM.roundedRect)
      {
          oShape = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeRoundedRectangle, sBubble + sNumber + "_S", nPageNumber);
      }
      else if (bubbleFormat.shape == BubbleFormat.shapesENUM.pentagon)
      {
          oShape = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypePolygon, sBubble + sNumber + "_S", nPageNumber);
          if (oShape != null)
          {
              // CreateObject takes only a type and a name, so the vertex count and rotation of a
              // polygon are set afterwards on the new object.
              oShape.AttributeByName("Points").Value = 5;
              oShape.AttributeByName("Rotation").Value = 185;
          }
      }
      else if (bubbleFormat.shape == BubbleFormat.shapesENUM.hexagon)
      {
          oShape = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypePolygon, sBubble + sNumber + "_S", nPageNumber);
          if (oShape != null)
          {
              oShape.AttributeByName("Points").Value = 6;
          }
      }
      else if (bubbleFormat.shape == BubbleFormat.shapesENUM.triangle)
      {
          oShape = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypePolygon, sBubble + sNumber + "_S", nPageNumber);
          if (oShape != null)
          {
              oShape.AttributeByName("Points").Value = 3;
              oShape.AttributeByName("Rotation").Value = 300;
          }
      }
      else
      {
          // Shapes with no case here get an IacObject constructed on the document directly instead
          // of going through createNewObject, so it is not pushed on objStack or named by the
          // new-object handler.
          oShape = new Amyuni.PDFCreator.IacObject(pdfCreator.Document);
      }

      if (oShape == null)
      {
          return newBubbleList;
      }

      // get the coordinates for the new shape, set the size and center it
      box = oShape.Coordinates;
      // Triangles are drawn 1.2 times and pentagons or hexagons 1.1 times the nominal size. A
      // nominal 30 triangle becomes (int)36.0 = 36 wide and starts 18 left of x; the cast happens
      // before the division by 2.
      if (bubbleFormat.shape == BubbleFormat.shapesENUM.triangle)
      {
          box.X = x - (int)(bubbleFormat.fShapeWidth * shapeFactorTriangle) / 2;
          box.Y = y - (int)(bubbleFormat.fShapeHeight * shapeFactorTriangle) / 2;
          box.Width = (int)(bubbleFormat.fShapeWidth * shapeFactorTriangle);
          box.Height = (int)(bubbleFormat.fShapeHeight * shapeFactorTriangle);
      }
      else if ((bubbleFormat.shape == BubbleFormat.shapesENUM.pentagon) || (bubbleFormat.shape == BubbleFormat.shapesENUM.hexagon))
      {
          box.X = x - (int)(bubbleFormat.fShapeWidth * shapeFactorMultigon) / 2;
          box.Y = y - (int)(bubbleFormat.fShapeHeight * shapeFactorMultigon) / 2;
          box.Width = (int)(bubbleFormat.fShapeWidth * shapeFactorMultigon);
          box.Height = (int)(bubbleFormat.fShapeHeight * shapeFactorMultigon);
      }
      else
      {
          // Integer division centres odd sizes half a unit off: width 25 at x = 100 gives X = 100
          // - 12 = 88.
          box.X = x - (int)bubbleFormat.fShapeWidth / 2;
          box.Y = y - (int)bubbleFormat.fShapeHeight / 2;
          box.Width = (int)bubbleFormat.fShapeWidth;
          box.Height = (int)bubbleFormat.fShapeHeight;
      }
      oShape.Coordinates = box;

      // Set Stroke width, Stroke color, Fill Color and Style
      oShape.AttributeByName("StrokeWidth").Value = bubbleFormat.fStrokeWidth;
      oShape.AttributeByName("StrokeColor").Value = UintToABGR(bubbleFormat.uStrokeColor);
      oShape.AttributeByName("FillStyle").Value = 1;       // fill with color
      oShape.AttributeByName("BackColor").Value = UintToABGR(bubbleFormat.uFillColor);
        

      // add bubble text overlay
      oText = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeText, sBubble + sNumber + "_T", oShape.PageNumber);
      if (oText != null)
      {
        String sFont;

        oText.AttributeByName("Text").Value = sNumber;
        oText.AttributeByName("TextColor").Value = UintToABGR(bubbleFormat.uFontColor);
        // Font text is name, size, weight, italic flag and underline flag, e.g. "Arial, 12, 400,
        // 0, 0"; bubbleFormatFromShape parses only the first three back.
        sFont = bubbleFormat.sFont + ", " + bubbleFormat.fFontSize + ", " + bubbleFormat.uWeight.ToString() + ", " + (bubbleFormat.bItalic ? '1' : '0') + ", " + (bubbleFormat.bUnderline ? '1' : '0');
        oText.AttributeByName("TextFont").Value = sFont;

        // The text is centred both ways inside its box, so the number stays centred over the
        // shape.
        oText.AttributeByName("AutoResize").Value = 1;
        oText.AttributeByName("HorzAlign").Value = 2;   // |     CENTER
        oText.AttributeByName("VertAlign").Value = 2;   // |      MIDDLE

        // change bounds
        box = oText.Coordinates;
        // The text box uses the nominal size times 0.8 with no polygon factor: a 30x30 bubble at
        // (100, 100) gets a 24x24 box at (88, 88).
        box.Width = (int)(bubbleFormat.fShapeWidth * shapeFactorText);
        box.Height = (int)(bubbleFormat.fShapeHeight * shapeFactorText);
        box.X = x - box.Width/2;
        box.Y = y - box.Height/2;
        oText.Coordinates = box;
  
        // select new shape and object
        if (bSelect)
        {
          oText.Selected = true;
        }
      }

      if (bSelect)
      {
            oShape.Selected = true;
            selectedBubble = oShape;
      }

      // update the currentBubbleNumber
      if (bubbleNumber == currentBubbleNumber)
      {
          currentBubbleNumber += bubbleFormat.uNumberIncrement;
      }

      newBubbleList.Add(oShape);
      newBubbleList.Add(oText);         // may be null

      return newBubbleList;
    }

    /// <summary>
    /// Refreshes the shared selection list and clears the selection of bubble parts only, on every
    /// page; other selected objects stay selected.
    /// </summary>
    public void deSelectBubbles()
    {
        getSelectedObjectsList();

        if (selectedObjects.Count > 0)
        {
            foreach (Amyuni.PDFCreator.IacObject o in selectedObjects)
            {
                if ((o != null) && (isBubblePiece(o)))
                {
                    o.Selected = false;
                }
            }
        }
    }
    
    /// <summary>
    /// On the current page, deselects every object whose name does not start with "Bubble" and
    /// leaves the rest as they were. "BubbleExpertObject-3-line" also starts with "Bubble", so
    /// selected non-bubble objects with that prefix stay selected.
    /// </summary>
    public void selectBubbles()
    {
        ArrayList   list = getCurrentObjectList();

        if (list.Count > 0)
        {
            foreach (object o in list)
            {
                if (o != null)
                {
                    Amyuni.PDFCreator.IacObject obj = (Amyuni.PDFCreator.IacObject)o;

                    if ((obj.Name.Length < BUBBLE_NAME.Length) || (obj.Name.Substring(0, BUBBLE_NAME.Length) != BUBBLE_NAME))
                    {
                        obj.Selected = false;
                    }
                }
            }
            
        }
    }

    /// <summary>
    /// Aligns every selected bubble to the first selected shape in page order: 1 left, 2 horizontal
    /// centre, 3 right, 4 top, 5 vertical middle, 6 bottom; any other value moves nothing. Each
    /// part follows its own counterpart, text to the reference text and line to the reference line,
    /// and those reference values stay 0 when the first bubble lacks that part. The return value
    /// counts all selected bubble parts, not bubbles.
    /// </summary>
    public int alignBubbles(int nSide)
    {
        ArrayList selectedBubbles;
        Rectangle box;
        string    s=null;

        int     shapeLeft = 0;
        int     shapeTop = 0;
        int     shapeWidth = 0;
        int     shapeHeight = 0;

        int     textLeft = 0;
        int     textTop = 0;
        int     textWidth = 0;
        int     textHeight = 0;

        int     arrowLeft = 0;
        int     arrowTop = 0;
        int     arrowWidth = 0;
        int     arrowHeight = 0;

        // Drops non-bubble objects from the current page's selection first, so only bubbles are
        // aligned.
        selectBubbles();

        selectedBubbles = getSelectedBubblesList();

        foreach (Amyuni.PDFCreator.IacObject o in selectedBubbles)
        {
            // Texts and lines are skipped here; each is moved together with its shape below.
            if ((o != null) && o.Name.Contains("_S"))          // bubble NOT units
            {
                if (s == null)
                {
                    // first bubble - all others are aligned to it
                    shapeLeft = o.Coordinates.X;
                    shapeTop = o.Coordinates.Y;
                    shapeWidth = o.Coordinates.Width;
                    shapeHeight = o.Coordinates.Height;

                    s = o.Name;

                    string sText = s.Replace("_S", "_T");
                    string sLine = s.Replace("_S", "_L");

                    Amyuni.PDFCreator.IacObject oText = pdfCreator.Document.ObjectByName(sText);    // text
                    if (oText != null)
                    {
                        textLeft = oText.Coordinates.X;
                        textTop = oText.Coordinates.Y;
                        textWidth = oText.Coordinates.Width;
                        textHeight = oText.Coordinates.Height;
                    }

                    Amyuni.PDFCreator.IacObject oLine = pdfCreator.Document.ObjectByName(sLine);    // leader line
                    if (oLine != null)
                    {
                        arrowLeft = oLine.Coordinates.X;
                        arrowTop = oLine.Coordinates.Y;
                        arrowWidth = oLine.Coordinates.Width;
                        arrowHeight = oLine.Coordinates.Height;
                    }
                }
                else
                {
                    // all bubbles aligned to the first one
                    s = o.Name;
                    string sText = s.Replace("_S", "_T");
                    string sLine = s.Replace("_S", "_L");
                    Amyuni.PDFCreator.IacObject oText = pdfCreator.Document.ObjectByName(sText);    // text
                    Amyuni.PDFCreator.IacObject oArrow = pdfCreator.Document.ObjectByName(sLine);    // leader line

                    switch (nSide)
                    {
                        case 1:// left sides
                            box = o.Coordinates;
                            box.X = shapeLeft;
                            o.Coordinates = box;

                            if (oText != null)
                            {
                                box = oText.Coordinates;
                                box.X = textLeft;
                                oText.Coordinates = box;
                            }
                            if (oArrow != null)
                            {
                                box = oArrow.Coordinates;
                                box.X = arrowLeft;
                                oArrow.Coordinates = box;
                            }
                            break;
                        case 2:// center - horz
                            box = o.Coordinates;
                            // Centres on the reference: reference X 100 and width 40 with a 20
                            // wide box give 100 + (40 - 20) / 2 = 110.
                            box.X = shapeLeft + (shapeWidth - box.Width) / 2;
                            o.Coordinates = box;

                            if (oText != null)
                            {
                                box = oText.Coordinates;
                                box.X = textLeft + (textWidth - box.Width) / 2;
                                oText.Coordinates = box;
                            }
                            if (oArrow != null)
                            {
                                box = oArrow.Coordinates;
                                box.X = arrowLeft + (arrowWidth - box.Width) / 2;
                                oArrow.Coordinates = box;
                            }
                            break;
                        case 3:// right
                            box = o.Coordinates;
                            // Right edges meet: reference X 100 and width 40 with a 20 wide box
                            // give X = 120.
                            box.X = shapeLeft + shapeWidth - box.Width;
                            o.Coordinates = box;

                            if (oText != null)
                            {
                                box = oText.Coordinates;
                                box.X = textLeft + textWidth - box.Width;
                                oText.Coordinates = box;
                            }
                            if (oArrow != null)
                            {
                                box = oArrow.Coordinates;
                                box.X = arrowLeft + arrowWidth - box.Width;
                                oArrow.Coordinates = box;
                            }
                            break;
                        case 4: // top
                            box = o.Coordinates;
                            box.Y = shapeTop;
                            o.Coordinates = box;

                            if (oText != null)
                            {
                                box = oText.Coordinates;
                                box.Y = textTop;
                                oText.Coordinates = box;
                            }
                            if (oArrow != null)
                            {
                                box = oArrow.Coordinates;
                                box.Y = arrowTop;
                                oArrow.Coordinates = box;
                            }
                            break;
                        case 5: // middle - vert
                            box = o.Coordinates;
                            box.Y = shapeTop + (shapeHeight - box.Height) / 2;
                            o.Coordinates = box;

                            if (oText != null)
                            {
                                box = oText.Coordinates;
                                box.Y = textTop + (textHeight - box.Height) / 2;
                                oText.Coordinates = box;
                            }
                            if (oArrow != null)
                            {
                                box = oArrow.Coordinates;
                                box.Y = arrowTop + (arrowHeight - box.Height) / 2;
                                oArrow.Coordinates = box;
                            }

                            break;
                        case 6:             // bottom
                            box = o.Coordinates;
                            box.Y = shapeTop + shapeHeight - box.Height;
                            o.Coordinates = box;

                            if (oText != null)
                            {
                                box = oText.Coordinates;
                                box.Y = textTop + textHeight - box.Height;
                                oText.Coordinates = box;
                            }
                            if (oArrow != null)
                            {
                                box = oArrow.Coordinates;
                                box.Y = arrowTop + arrowHeight - box.Height;
                                oArrow.Coordinates = box;
                            }
                            break;
                    }
                }
            }
        }
        return selectedBubbles.Count;
    }

    /// <summary>
    /// Computes the union of the rectangles of all selected bubble shapes and returns false,
    /// leaving the box untouched, when no bubble part is selected. Shapes (10,10,20,20) and
    /// (50,5,10,10) give left 10, top 5, right 60 and bottom 30, so the box (10, 5, 50, 25).
    /// </summary>
    public bool getSelectedBubblesBoundingBox(ref Rectangle box)
    {
        ArrayList   selectedBubbles;
        int         left = 0, top = 0, right = 0, bottom = 0;
        int         first = 0;

        // select only bubbles
        selectBubbles();

        selectedBubbles = getSelectedBubblesList();
        if (selectedBubbles.Count == 0)
        {
            return false;
        }

        foreach (Amyuni.PDFCreator.IacObject o in selectedBubbles)
        {
            if ((o != null) && (o.Name.Contains("_S")))          // bubble NOT units
            {
                if (first == 0)
                {
                    // first bubble - all others are aligned to it
                    left = o.Coordinates.X;
                    top = o.Coordinates.Y;
                    right = o.Coordinates.X + o.Coordinates.Width;
                    bottom = o.Coordinates.Y + o.Coordinates.Height;

                }
                else
                {
                    // update left, top, right and bottom
                    left = o.Coordinates.X < left ? o.Coordinates.X : left;
                    top = o.Coordinates.Y < top ? o.Coordinates.Y : top;
                    right = o.Coordinates.X + o.Coordinates.Width > right ? o.Coordinates.X + o.Coordinates.Width : right;
                    bottom = o.Coordinates.Y + o.Coordinates.Height > bottom ? o.Coordinates.Y + o.Coordinates.Height : bottom;
                }
            }
            first++;
        }
        box.X = left;
        box.Y = top;
        box.Width = right - left;
        box.Height = bottom - top;

        return true;
   }

    
    /// <summary>
    /// Recreates every bubble with the current application format, numbering them from
    /// currentBubbleNumber in ascending order of their old numbers. Drawing is suspended with
    /// AutoRefresh until the work is done, and each recreated bubble goes through
    /// updateBubbleDuplicates before the next.
    /// </summary>
    public void modifyBubbles()
    {
        ArrayList   bubbleList;

        // don't update the pdf until it is completed
        pdfCreator.Document.AutoRefresh = false;
        
        bubbleList = getBubblesList();

        if (bubbleList.Count > 0)
        {
            parent.toolStripTextBoxPrompt.Text = "updating bubbles...";
            // Lets the prompt text paint before the long renumbering loop blocks the window.
            Application.DoEvents();

            // Sorted by bubble number; two shapes with the same number make Add throw an
            // ArgumentException.
            System.Collections.Generic.SortedList<int, string> bubbleNumberList = new System.Collections.Generic.SortedList<int, string>();

            int nBubbleNumber;
            foreach (Amyuni.PDFCreator.IacObject o in bubbleList)                   // get the bubble objects (that end in "S")
            {
                if ((o != null) && o.Name.Contains("_S"))
                {
                    nBubbleNumber = getBubbleNumber(o.Name);
                    bubbleNumberList.Add(nBubbleNumber, o.Name);
                }
            }
            // Each outer pass recreates one bubble and then breaks out of the enumeration, because
            // the SortedList was changed and a running foreach over it would throw; Count passes
            // handle every entry.
            for (int i = 0; i < bubbleNumberList.Count; i++)
            { 
	            foreach (System.Collections.Generic.KeyValuePair<int,string> kvp in bubbleNumberList)
	            {
                    string sBubbleNumber = kvp.Value;

                    string sText = sBubbleNumber.Replace("_S", "_T");
                    string sLine = sBubbleNumber.Replace("_S", "_L");
                    // Built before addBubble runs, so it carries the number addBubble is about to
                    // use and advance.
                    string sNewBubbleNumber = BUBBLE_NAME + currentBubbleNumber + "_S";

                    Amyuni.PDFCreator.IacObject oShape = pdfCreator.Document.ObjectByName(sBubbleNumber);
                    if (oShape != null)                                                         // should always get into the loop
                    {
                        Amyuni.PDFCreator.IacObject oText = pdfCreator.Document.ObjectByName(sText);

                        // remove this shape from the list - we re-add it later
                        bubbleNumberList.Remove(kvp.Key);
                        
                        // remember where it was
                        int left = oShape.Coordinates.X;
                        int top = oShape.Coordinates.Y;
                        int width = oShape.Coordinates.Width;
                        int height = oShape.Coordinates.Height;
                        int pageNumber = oShape.PageNumber;

                        // delete the shape and the text - we add new ones in their place
                        if (oText != null)
                            oText.Delete(true);
                        Point  newCenter = new Point(left + width / 2, top + height / 2);
                        oShape.Delete(true);
                        // bSelect is true so selectedBubble becomes the new shape, whose name the
                        // recreated leader line takes next.
                        addBubble(newCenter.X, newCenter.Y, currentBubbleNumber, pageNumber, parent.bubbleFormat, true);
                        
                        // delete/create line its a special case
                        Amyuni.PDFCreator.IacObject oLine = pdfCreator.Document.ObjectByName(sLine);
                        if (oLine != null)
                        {
                            // The line is recreated under the new bubble's name with the
                            // application's leader line style, keeping the old line's coordinates.
                            Amyuni.PDFCreator.IacObject tempLine = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeArrow, selectedBubble.Name.Replace("_S", "_L"), pageNumber);
                            if (tempLine != null)
                            {
                                tempLine.AttributeByName("ArrowWidth").Value = parent.bubbleFormat.fStrokeWidthLL;
                                tempLine.AttributeByName("ArrowHeadWidth").Value = parent.bubbleFormat.fArrowHeadWidthLL;
                                tempLine.AttributeByName("StrokeColor").Value = UintToABGR(parent.bubbleFormat.uStrokeColorLL);
                                tempLine.Coordinates = oLine.Coordinates;
                            }

                            oLine.Delete(true);
                        }

                        parent.setBubbleActionStateNone();

                        // get update the current bubble number
                        updateBubbleDuplicates(); 

                        // add the shape back to the list
                        bubbleNumberList.Add((int)currentBubbleNumber, sNewBubbleNumber);
                        // The enumeration stops after changing the list; the next outer pass
                        // starts over from the lowest key.
                        break;                                              // there may be modifications to the list
                    }
                }
            }
            parent.toolStripTextBoxPrompt.Text = "";
            updateBubbleSequence(false);
            setCurrentBubbleNumberNext();
            pdfCreator.Document.AutoRefresh = true;
        }
    }

    /// <summary>
    /// On the current page, selects bubble parts and deselects everything else in one pass.
    /// </summary>
    public void selectAllBubbles()
    {
        ArrayList list = getCurrentObjectList();
        
        foreach (Amyuni.PDFCreator.IacObject o in list)
        {
            if (o != null)
            {
                o.Selected = isBubblePiece(o);
            }
        }
    }
    
    /// <summary>
    /// On the current page, selects every object that is not a bubble part and deselects bubble
    /// parts.
    /// </summary>
    public void selectAllNonBubbles()
    {
        ArrayList list = getCurrentObjectList();
        
        foreach (Amyuni.PDFCreator.IacObject o in list)
        {
            if (o != null)
            {
                o.Selected = !isBubblePiece(o);
            }
        }
    }
    
    /// <summary>
    /// Applies the same test as isBubblePiece inline and deselects only those selected parts on the
    /// current page.
    /// </summary>
    public void removeBubblesFromSelection()
    {
        Amyuni.PDFCreator.IacPage     page;
        Amyuni.PDFCreator.IacAttribute attr;
        ArrayList                   list;

        // Get current selection for the current page only
        page = pdfCreator.Document.GetPage(pdfCreator.Document.CurrentPageNumber);
        attr = page.AttributeByName("Objects");
        list = (ArrayList)attr.Value;

        if (list.Count > 0)
        {
            foreach (object o in list)
            {
                if (o != null)
                {
                    Amyuni.PDFCreator.IacObject     obj = (Amyuni.PDFCreator.IacObject)o;

                    if (obj.Selected && (obj.Name.Length > BUBBLE_NAME.Length) && !isNonBubbleObject(obj) && (obj.Name.Substring(0, BUBBLE_NAME.Length) == BUBBLE_NAME))
                    {
                        obj.Selected = false;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Exclusive mode clears the whole selection and then selects only the top bubble at the point;
    /// otherwise every bubble whose shape contains the point is added to the selection together
    /// with its text and line.
    /// </summary>
    public void selectBubble(int x, int y, bool bExclusive = false)
    {
        ArrayList   objList;

        if (bExclusive)
        {
            pdfCreator.Document.SelectAllObjects(false);
            objList = getTopBubbleAtLocation(x, y);
        }
        else
        {
            objList = getBubblesAtLocation(x, y);
        }
        
        foreach (Amyuni.PDFCreator.IacObject o in objList)
        {
            if (o != null)
            {
                o.Selected = true;
            }
        }
    }
    
    /// <summary>
    /// Across all pages, in exclusive mode every bubble part is set to bSelect when its name
    /// matches and to the opposite otherwise: ("Bubble3_S", true, true) selects Bubble3_S and
    /// deselects every other part, Bubble3_T included. Without exclusive only the first part with
    /// that name changes.
    /// </summary>
    public void selectBubble(string name, bool bSelect, bool exclusive)
    {
        ArrayList   list = getBubblesList();
        
        if (list.Count > 0)
        {
            foreach (object o in list)
            {
                if (o != null)
                {
                    Amyuni.PDFCreator.IacObject obj = (Amyuni.PDFCreator.IacObject)o;

                    if (exclusive || obj.Name == name)
                    {
                        if (exclusive)
                        {
                            obj.Selected = obj.Name == name ? bSelect : !bSelect;
                        }
                        else
                        {
                            obj.Selected = bSelect;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as selectBubble(x, y) for non-bubble objects; in exclusive mode only the object last in
    /// the page's object list at the point is selected.
    /// </summary>
    public void selectObject(int x, int y, bool bExclusive = false)
    {
        ArrayList   objList;

        if (bExclusive)
        {
            pdfCreator.Document.SelectAllObjects(false);
            objList = getTopNonBubbleAtLocation(x, y);
        }
        else
        {
            objList = getNonBubblesAtLocation(x, y);
        }
        
        foreach (Amyuni.PDFCreator.IacObject o in objList)
        {
            if (o != null)
            {
                o.Selected = true;
            }
        }
    }

    /// <summary>
    /// Works on the current page only and on every object, bubble parts included, with the same
    /// exclusive rule as selectBubble(name).
    /// </summary>
    public void selectObject(string name, bool bSelect, bool exclusive)
    {
        ArrayList   list = getCurrentObjectList();
        
        foreach (object o in list)
        {
            if (o != null)
            {
                Amyuni.PDFCreator.IacObject obj = (Amyuni.PDFCreator.IacObject)o;

                if (exclusive || obj.Name == name)
                {
                    if(exclusive)
                    {
                        obj.Selected = obj.Name == name ? bSelect : !bSelect;
                    }
                    else
                    {
                        obj.Selected = bSelect;
                        break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Collects BubbleExpertObject-named objects from every page in page order; each page is
    /// refreshed first so that its object list is loaded.
    /// </summary>
    public ArrayList getNonBubblesList()
    {
        ArrayList   list = new ArrayList();
        
        for (int pg = 1; pg <= pdfCreator.Document.PageCount; pg++)
        {
            pdfCreator.Document.GetPage(pg).Refresh();
            ArrayList pageList = getCurrentObjectList(pg);
            
            foreach (Amyuni.PDFCreator.IacObject o in pageList)
            {
                if ((o != null) && (isNonBubbleObject(o)) )
                {
                    list.Add(o);
                }
            }
        }
        return list;
    }
    
    /// <summary>
    /// Counts every object that is not a bubble shape, so bubble texts and lines are included: a
    /// page with one full bubble and two other objects gives 4.
    /// </summary>
    public int getNonBubbleCount()
    {
        int count = 0;

        for (int pg = 1; pg <= pdfCreator.Document.PageCount; pg++)
        {
            pdfCreator.Document.GetPage(pg).Refresh();	// load the objects
            ArrayList pageList = getCurrentObjectList(pg);

            foreach (Amyuni.PDFCreator.IacObject o in pageList)
            {
                if (!isBubbleShape(o))
                {
                    count++;        // not a bubble shape
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Counts only "_S" shapes, so each bubble counts once however many parts it has.
    /// </summary>
    public int getBubbleCount()
    {
        int count = 0;

        for (int pg = 1; pg <= pdfCreator.Document.PageCount; pg++)
        {
            pdfCreator.Document.GetPage(pg).Refresh();	// load the objects
            ArrayList pageList = getCurrentObjectList(pg);

            foreach (Amyuni.PDFCreator.IacObject o in pageList)
            {
                if (isBubbleShape(o))
                {
                    count++;        // bubble (name includes "_S"), and not a unit  and NOT other bubble parts (name includes "_T" or ("_L")
                }
            }
        }
      
        return count;
    }

    /// <summary>
    /// With bSet false every object on every page is unlocked; with true, names containing "Bubble"
    /// are unlocked and all others are locked. Contains also matches "BubbleExpertObject-..."
    /// names, so those stay editable in read-only mode.
    /// </summary>
    public void setReadOnly(bool bSet)
    {
        bEditAll = !bSet;
        for (int pg = 1; pg <= pdfCreator.Document.PageCount; pg++)
        {
            selectedObjects.Clear();
            pdfCreator.Document.GetPage(pg).Refresh();
            ArrayList list = getCurrentObjectList(pg);

            foreach (Amyuni.PDFCreator.IacObject o in list)
            {
                if (!bSet)
                {
                    // Unlock everything
                    o.AttributeByName("Locked").Value = false;
                }
                else if ((o.Name.Length >= BUBBLE_NAME.Length) && o.Name.Contains(BUBBLE_NAME))// bubbles and bubble units
                {
                    // Unlock bubbles
                    o.AttributeByName("Locked").Value = false;
                }
                else
                {
                    // Lock everything else
                    o.AttributeByName("Locked").Value = true;
                }
            }
        }
    }

    /// <summary>
    /// Collects bubble parts (shapes, texts and lines) from all pages in page and list order.
    /// Unlike the counting methods it does not refresh pages before reading them.
    /// </summary>
    public ArrayList getBubblesList()
    {
        ArrayList   list = new ArrayList();
        
        for (int pg = 1; pg <= pdfCreator.Document.PageCount; pg++)
        {
            selectedObjects.Clear();
            ArrayList pageList = getCurrentObjectList(pg);
            
            foreach (Amyuni.PDFCreator.IacObject o in pageList)
            {
                if (isBubblePiece(o))        // bubble (name includes "_S", "_T" or "_L"), and not a unit
                {
                    list.Add(o);
                }
            }
        }
        return list;
    }
    
    /// <summary>
    /// Asks once before deleting; deleteBubbles then asks separately whether to renumber.
    /// </summary>
    public void deleteSelectedBubbles()
    {
        ArrayList selectedBubbles = getSelectedBubblesList();

        if (selectedBubbles.Count > 0)
        {
            if (MessageBox.Show(this, "Are you sure you want to delete all selected bubbles?", "Delete Selected", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                deleteBubbles(selectedBubbles);
            }
        }
    }

    public void deleteSelectedObjects()
    {
        // This local list hides the selectedObjects field, so the shared selection list is left
        // untouched.
        ArrayList selectedObjects = getSelectedNonBubblesList();

        if (selectedObjects.Count > 0)
        {
            if (MessageBox.Show(this, "Are you sure you want to delete all selected objects?", "Delete Selected", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                deleteObjects(selectedObjects);
            }
        }
    }

    /// <summary>
    /// Deletes only the non-bubble object last in the page's object list at the point.
    /// </summary>
    private void deleteObject(int x, int y)
    {
        ArrayList   selectedObjects = getTopNonBubbleAtLocation(x, y);

        foreach (Amyuni.PDFCreator.IacObject o in selectedObjects)
        {
            if (o != null)
            {
                o.Delete(true);
            }
        }
    }

    /// <summary>
    /// Selects the top object at the point and runs the control's cut command, which acts on the
    /// whole current selection, so anything already selected is cut as well. The prompt reports the
    /// objects found at the point, 0 or 1.
    /// </summary>
    private void cutObject(int x, int y)
    {
        ArrayList selectedObjects = getTopNonBubbleAtLocation(x, y);

        foreach (Amyuni.PDFCreator.IacObject o in selectedObjects)
        {
            if (o != null)
            {
                o.Selected = true;
            }
        }
        pdfCreator.DoCommandTool(Amyuni.PDFCreator.IacCommandTool.actXCommandToolClipboardCut);		// cut

        if (selectedObjects.Count > 0)
        {
            parent.toolStripTextBoxPrompt.Text = selectedObjects.Count + " objects cut";
        }
    }

    private void copyObject(int x, int y)
    {
        ArrayList selectedObjects = getTopNonBubbleAtLocation(x, y);

        foreach (Amyuni.PDFCreator.IacObject o in selectedObjects)
        {
            if (o != null)
            {
                o.Selected = true;
            }
        }
        pdfCreator.DoCommandTool(Amyuni.PDFCreator.IacCommandTool.actXCommandToolClipboardCopy);		// copy

        if (selectedObjects.Count > 0)
        {
            parent.toolStripTextBoxPrompt.Text = selectedObjects.Count + " objects copied";
        }
    }


    /// <summary>
    /// Deletes all parts of the top bubble at the point, optionally closes the numbering gaps
    /// without asking, and always recomputes the next bubble number.
    /// </summary>
    private void deleteBubble(int x, int y, bool bUpdate)
    {
        ArrayList   selectedBubbles = getTopBubbleAtLocation(x,y);
        
        foreach (Amyuni.PDFCreator.IacObject o in selectedBubbles)
        {
            if (o != null)
            {
                o.Delete(true);
            }
        }
        if (bUpdate)
        {
            updateBubbleSequence(false);
        }

        setCurrentBubbleNumberNext();
    }

    /// <summary>
    /// Deletes the given parts, offers to renumber, and recomputes the next bubble number.
    /// </summary>
    public void deleteBubbles(ArrayList selectedBubbles)
    {
        foreach (Amyuni.PDFCreator.IacObject o in selectedBubbles)
        {
            if (o != null)
            {
                o.Delete(true);
            }
        }
        updateBubbleSequence(true);
        setCurrentBubbleNumberNext();
    }

    public void deleteObjects(ArrayList selectedObjects)
    {
        foreach (Amyuni.PDFCreator.IacObject o in selectedObjects)
        {
            if (o != null)
            {
                o.Delete(true);
            }
        }
    }

    /// <summary>
    /// Only collects the selected bubble parts; nothing is placed on the clipboard here.
    /// </summary>
    public ArrayList copyBubbles()
    {
        ArrayList selectedBubbles = getSelectedBubblesList();   // Get Selected Bubbles

        return selectedBubbles;
    }

    /// <summary>
    /// Pastes the clipboard into the current page and names the objects that appear at the end of
    /// its object list, using each one's 1-based position: with 3 objects before and 2 pasted, they
    /// become "BubbleExpertObject-5-&lt;type&gt;" and "BubbleExpertObject-4-&lt;type&gt;". Pasted
    /// objects are selected and counted in the prompt.
    /// </summary>
    public void pasteObjects()
    {
        // Get current objects
        Amyuni.PDFCreator.IacPage page = pdfCreator.Document.CurrentPage;
        Amyuni.PDFCreator.IacAttribute attr;

        attr = page.AttributeByName("Objects");
        ArrayList list = (ArrayList)attr.Value;

        int oldCount = list.Count;
        pdfCreator.DoCommandTool(Amyuni.PDFCreator.IacCommandTool.actXCommandToolClipboardPaste);		// paste

        attr = page.AttributeByName("Objects");
        list = (ArrayList)attr.Value;

        // assign object names
        int newCount = list.Count - oldCount;
        for (int n = list.Count; n > oldCount; n--)
        {
            object o = list[n -1];
            Amyuni.PDFCreator.IacObject obj = (Amyuni.PDFCreator.IacObject)o;
            
            string sObj = getObjectTypeString(obj);
            obj.Name = "BubbleExpertObject-" + n + "-" + sObj;
            obj.Selected = true;
        }

        if (newCount > 0)
        {
            parent.toolStripTextBoxPrompt.Text = newCount + " objects pasted";
        }

    }

    /// <summary>
    /// Labels an object from its "ObjectType" attribute; frame objects are split by "FrameType" 1,
    /// 2 and 3, and types with empty cases or missing from the switch keep "object". pasteObjects
    /// and pdfCreator_FireNewObject put this label into new object names.
    /// </summary>
    public string getObjectTypeString(Amyuni.PDFCreator.IacObject o)
    {
        string s="object";
        Amyuni.PDFCreator.IacAttribute attr;

        attr = o.AttributeByName("ObjectType");
        if( attr != null)			// should always be true
        {
            switch( ( Amyuni.PDFCreator.IacObjectType)attr.Value)
            {
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeUnknown:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeLine:
                    s = "line";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeFrame:
                    Amyuni.PDFCreator.IacAttribute frameAttr = o.AttributeByName("FrameType");
                    if (frameAttr != null)
                    {
                        int frameType = (int)frameAttr.Value;
                        if (frameType == 1)         // actRectangle
                        {
                            s = "rectangle";
                        }
                        else if (frameType == 2)    // actEllipse
                        {
                            s = "ellipse";
                        }
                        else if (frameType == 3)    // actRoundedRect
                        {
                            s = "round-rectangle";
                        }
                        else
                        {
                            s = "frame";
                        }
                    }
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeRoundedRectangle:
                    s = "round-rectangle";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeEllipse:
                    s = "ellipse";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeText:
                    s = "text";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeField:
                    s = "field";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeImage:
                    s = "image";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypePolygon:
                    s = "polygon";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeFreehand:
                    s = "freehand";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeSection:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeTable:
                    s = "table";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeExcel:
                    s = "Word doc";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeWord:
                    s = "Excel doc";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeGraph:
                    s = "graph";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeOLE:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeCheckbox:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeNote:
                    s = "sticky note";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeHighlight:
                    s = "highlight";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeSelection:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeDocument:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypePage:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeRow:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeCell:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeFont:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypePageNumbers:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeArrow:     // 36
                    s = "arrow";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeDefault:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeExternal:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeSign:
                    s = "signature";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeAnnotation:
                    s = "annotation";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeLayer:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeErrorLog:
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeAttachment:
                    s = "attachment";
                    break;
                case Amyuni.PDFCreator.IacObjectType.actObjectTypeBarcode:
                    s = "barcode";
                    break;
                default:
                    s = "object";
                    break;
            }
        }

        return s;
    }

    /// <summary>
    /// Copies the selected bubbles of lastActiveChild to the clipboard, pastes them here and moves
    /// the pasted bubbles so that the centre of the source group's top-left corners lands on the
    /// click. Corners at X 100 and 200 and Y 50 and 150 give a centre (150, 100); a click at (400,
    /// 300) moves every pasted part by (250, 200). updateBubbleDuplicates then renumbers the pasted
    /// copies.
    /// </summary>
    public void pasteBubbles(ArrayList bubbleList, int x, int y)
    {
        ArrayList sourceBubbleList;
        int leftExtreme = 0;
        int rightExtreme = 0;
        int topExtreme = 0;
        int bottomExtreme = 0;

        parent.lastActiveChild.pdfCreator.Document.GetSelectedObjectCount();

        sourceBubbleList = parent.lastActiveChild.getSelectedBubblesList();

        foreach (Amyuni.PDFCreator.IacObject o in sourceBubbleList)
        {
            if (o != null)
            {
                // Zero marks an unset extreme here, and only top-left corners enter the bounds,
                // not right or bottom edges.
                leftExtreme = leftExtreme == 0 ? o.Coordinates.X : Math.Min(leftExtreme, o.Coordinates.X);
                rightExtreme = Math.Max(rightExtreme, o.Coordinates.X);
                topExtreme = topExtreme == 0 ? o.Coordinates.Y : Math.Min(topExtreme, o.Coordinates.Y);
                bottomExtreme = Math.Max(bottomExtreme, o.Coordinates.Y);
            }
        }

        Rectangle box;

        int center_x = leftExtreme + (rightExtreme-leftExtreme) / 2;
        int center_y = topExtreme + (bottomExtreme - topExtreme) / 2;

        parent.lastActiveChild.pdfCreator.DoCommandTool(Amyuni.PDFCreator.IacCommandTool.actXCommandToolClipboardCopy);		// copy
        pdfCreator.DoCommandTool(Amyuni.PDFCreator.IacCommandTool.actXCommandToolClipboardPaste);		// paste

        // The pasted parts are taken to be the ones selected after the paste.
        ArrayList list = getSelectedBubblesList();

        int delta_x = x - center_x;
        int delta_y = y - center_y;

        foreach (Amyuni.PDFCreator.IacObject o in list)
        {
            if (o != null)
            {
                box = o.Coordinates;
                box.X += delta_x;
                box.Y += delta_y;
                o.Coordinates = box;
            }
        }

        pdfCreator.Document.AutoRefresh = false;
        updateBubbleDuplicates(); 
        setCurrentBubbleNumberNext();
        // Clears the source window's selection so its bubbles are not copied or moved again.
        parent.lastActiveChild.pdfCreator.Document.SelectAllObjects(false);
        pdfCreator.Document.AutoRefresh = true;
    }
    
    /// <summary>
    /// Lists the non-bubble objects keyed by their 1-based position in getNonBubblesList and lets
    /// FindObjectForm act on them. Delete runs only after OK, while the copy/paste state is checked
    /// after the dialog closes whatever its result, copying, pasting and then deselecting
    /// everything.
    /// </summary>
    public void findObject()
    {
        ArrayList list = getNonBubblesList();
        var sortedList = new System.Collections.Generic.SortedList<int, string>();
        int i = 1;

        foreach (Amyuni.PDFCreator.IacObject o in list)
        {
            if (o != null)
            {
                sortedList.Add(i, o.Name);
            }
            i++;
        }
            
        using (FindObjectForm frm = new FindObjectForm(sortedList, this))
        {
            // First deselect everything
            pdfCreator.Document.SelectAllObjects(false);

            if (frm.ShowDialog() == DialogResult.OK)
               {
                if (frm.state == AppForm.objectActionStateENUM.delete)
                {
                    deleteSelectedObjects();
                }
            }
            if (frm.state == AppForm.objectActionStateENUM.copypaste)
            {
                pdfCreator.DoCommandTool(Amyuni.PDFCreator.IacCommandTool.actXCommandToolClipboardCopy);    // copy
                pdfCreator.DoCommandTool(Amyuni.PDFCreator.IacCommandTool.actXCommandToolClipboardPaste);     // paste
                pdfCreator.DoCommandTool(Amyuni.PDFCreator.IacCommandTool.actXCommandToolEditDeselectObjects);    // deselect all
            }
        }             
    }

    /// <summary>
    /// Lists bubble shapes by number in FindBubbleForm, selects all parts of each chosen bubble,
    /// and deletes them when the dialog's state is delete. deleteBubble hits the shape's top-left
    /// corner, which Rectangle.Contains counts as inside. The optional renumbering runs once after
    /// the loop.
    /// </summary>
    public void findBubble()
    {
        ArrayList list = getBubblesList();
        var sortedList = new System.Collections.Generic.SortedList<int, string>();

        foreach (Amyuni.PDFCreator.IacObject o in list)
        {
            if ((o != null) && !o.Name.Contains("_T") && !o.Name.Contains("_L"))
            {
                int nBubbleNumber = getBubbleNumber(o.Name);
                sortedList.Add(nBubbleNumber, o.Name);
            }
        }

        using (FindBubbleForm frm = new FindBubbleForm(sortedList, this))
        {
            // First deselect everything
            pdfCreator.Document.SelectAllObjects(false);

            if (frm.ShowDialog() == DialogResult.OK)
            {
                var collection = frm.selectedItems;

                foreach (object item in collection)
                {
                    string s = item.ToString();
                    string sText = s.Replace("_S", "_T");
                    string sLine = s.Replace("_S", "_L");

                    Amyuni.PDFCreator.IacObject shape = pdfCreator.Document.ObjectByName(s);
                    Amyuni.PDFCreator.IacObject text = pdfCreator.Document.ObjectByName(sText);
                    Amyuni.PDFCreator.IacObject line = pdfCreator.Document.ObjectByName(sLine);

                    if (shape != null)
                    {
                        shape.Selected = true;
                    }
                    if (text != null)
                    {
                        text.Selected = true;
                    }
                    if (line != null)
                    {
                        line.Selected = true;
                    }
                    if ((shape != null) && (frm.state == AppForm.bubbleActionStateENUM.delete))
                    {
                        deleteBubble(shape.Coordinates.X, shape.Coordinates.Y, false);
                    }


                }
                // the gaps close once every chosen marker is gone
                if (frm.bUpdate)
                {
                    updateBubbleSequence(false);
                }
            }
        }
    }

    /// <summary>
    /// First click of the leader line tool: selects the first bubble shape at the point and
    /// remembers it in selectedBubble. getBubblesAtLocation lists a shape before its text and line,
    /// so the loop stops after selecting the shape. The state moves to the second step only when a
    /// shape was found.
    /// </summary>
    public void addBubbleLeaderLineStep1(int x, int y)
    {
        parent.setBubbleActionState(AppForm.bubbleActionStateENUM.leaderline1);

        BubbleFormat bubbleFormat = parent.bubbleFormat;

        ArrayList bubbleList = getBubblesAtLocation(x, y);
        selectedBubble = null;      // the bubble of an earlier line or action is not this one

        foreach (Amyuni.PDFCreator.IacObject o in bubbleList)
        {
            if (o != null)
            {
                o.Selected = true;
                if (o.Name.Contains("_S"))
                {
                    selectedBubble = o;
                    break;
                }
            }
        }

        // add the arrow after the click is done
        if (selectedBubble != null)
        {
            parent.setBubbleActionState(AppForm.bubbleActionStateENUM.leaderline2);
        }
    }

    /// <summary>
    /// Second click: creates "Bubble&lt;n&gt;_L" on the bubble's page from the bubble's edge to the
    /// click. The start lies on a circle of half the larger side around the centre: centre (100,
    /// 100), width 40 and a click at (200, 100) give angle 0, start (120, 100), width 80 and height
    /// 0. Width and height may be negative, so the rectangle runs from the start to the click.
    /// Afterwards the tool stays active while its toolbar button is checked.
    /// </summary>
    public void addBubbleLeaderLineStep2(int x, int y, bool bSelect = false)
    {
        if (selectedBubble != null)
        {
            BubbleFormat bubbleFormat = parent.bubbleFormat;

            int bubbleNumber = getBubbleNumber(selectedBubble.Name);
            string sLine = selectedBubble.Name.Replace("_S", "_L");

            // get the page number of the bubble
            Amyuni.PDFCreator.IacObject o = pdfCreator.Document.ObjectByName(selectedBubble.Name);
            // The bubble's page is read from the object found by name; page 1 is used when the
            // lookup fails.
            int pg = (o == null ? 1 : o.PageNumber);

            Amyuni.PDFCreator.IacObject oLine = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeArrow, sLine, pg);
            if (oLine != null)
            {
                Point bubbleCenter = new Point(selectedBubble.Coordinates.X + selectedBubble.Coordinates.Width / 2, selectedBubble.Coordinates.Y + selectedBubble.Coordinates.Height / 2);

                oLine.AttributeByName("ArrowWidth").Value = bubbleFormat.fStrokeWidthLL;
                oLine.AttributeByName("ArrowHeadWidth").Value = bubbleFormat.fArrowHeadWidthLL;
                oLine.AttributeByName("StrokeColor").Value = UintToABGR(bubbleFormat.uStrokeColorLL);
                oLine.AttributeByName("ArrowHeadLocation").Value = 0;

                Rectangle tempRect = new Rectangle();   

                // calculate the base using the click as the end but the line ends on the bubble at the angle of incidence
                int radius;
                // Atan of dy/dx only covers the right half-plane, so π is added for clicks left of
                // the centre: a click at (0, 100) for centre (100, 100) gives atan(0) + π, so cos
                // = -1 and the start is (80, 100).
                double angle = Math.Atan((double)(y - bubbleCenter.Y) / (double)(x - bubbleCenter.X));
                if (x < bubbleCenter.X)
                {
                    angle += Math.PI;
                }
                if (selectedBubble.Coordinates.Width < selectedBubble.Coordinates.Height)
                    radius = selectedBubble.Coordinates.Height / 2;
                else
                    radius = selectedBubble.Coordinates.Width / 2;
                tempRect.X = (int)(Math.Cos(angle) * radius + bubbleCenter.X);
                tempRect.Y = (int)(Math.Sin(angle) * radius + bubbleCenter.Y);
                tempRect.Width = x - tempRect.X;
                tempRect.Height = y - tempRect.Y;

                oLine.Coordinates = tempRect;

                if (bSelect)
                {
                    oLine.Selected = true;
                }
                }
            }
        if (parent.toolStripButtonBubbleLeaderLine.Checked)
        {
            // stay in mode
            parent.setBubbleActionState(AppForm.bubbleActionStateENUM.leaderline1);
        }
        else
        {
            parent.setBubbleActionStateNone();
        }

    }
    
    /// <summary>
    /// Solves the quadratic for a line through two points and a circle in integers: a = |d|², b =
    /// 2·d·(p1 − c), c = |p1 − c|² − r², and the sign of det = b² − 4ac gives 0, 1 or 2
    /// intersections, which is the value returned. a of 0 means both points coincide.
    /// </summary>
    int findLineCircleIntersections(int cx, int cy, int radius, int point1_x, int point1_y, int point2_x, int point2_y, ref int intersection1_x, ref int intersection1_y, ref int intersection2_x, ref int intersection2_y)
    {
        // Find the points of intersection.
        int dx = point2_x - point1_x;
        int dy = point2_y - point1_y;
        int a = dx * dx + dy * dy;
        int b = 2 * (dx * (point1_x - cx) + dy * (point1_y - cy));
        int c = (point1_x - cx) * (point1_x - cx) + (point1_y - cy) * (point1_y - cy) - radius * radius;
        int det = b * b - 4 * a * c;
        if ((a <= 0.0000001) || (det < 0))
        {
            // No real solutions.
            intersection1_x = 0;
            intersection1_y = 0;
            intersection2_x = 0;
            intersection2_y = 0;
            return 0;
        }
        else if (det == 0)
        {
            // One solution.
            int t = -b / (2 * a);
            intersection1_x = point1_x + t * dx;
            intersection1_y = point1_y + t * dy;
            intersection2_x = 0;
            intersection2_y = 0;
            return 1;
        }
        else
        {
            // Two solutions.
            int t;
            t = (int)(((-b + Math.Sqrt(det)) / (2 * a)));
            intersection1_x = point1_x + t * dx;
            intersection1_y = point1_y + t * dy;
            t = (int)((-b - Math.Sqrt(det)) / (2 * a));
            intersection2_x = point2_x + t * dx;
            intersection2_y = point2_y + t * dy;
            return 2;
        }
    }

    /// <summary>
    /// Renumbers bubbles whose names carry text after the suffix. Only such names are collected: in
    /// "Bubble5_S" the "_S" starts at 7 and the length 9 is not greater than 9, while "Bubble5_S2"
    /// passes. The texts are deleted first; each shape is then read, deleted and recreated selected
    /// at the same centre under a new number, and its leader lines are recreated under the new
    /// shape's name.
    /// </summary>
    public void updateBubbleDuplicates()
    {
        ArrayList allBubbles = getBubblesList();
        ArrayList shapes = new ArrayList();
        ArrayList texts = new ArrayList();
        ArrayList lines = new ArrayList();

        foreach (Amyuni.PDFCreator.IacObject o in allBubbles)
        {
            if (o != null)
            {
                if (o.Name.Contains("_S") && (o.Name.Length > ( o.Name.IndexOf("_S") + 2)))
                {
                    shapes.Add(o);
                }
                if (o.Name.Contains("_T") && (o.Name.Length > (o.Name.IndexOf("_T") + 2)))
	            {
                    texts.Add(o);
	            }
                if (o.Name.Contains("_L") && (o.Name.Length > (o.Name.IndexOf("_L") + 2)))
	            {
                    lines.Add(o);
	            }
            }
        }
        // Brings currentBubbleNumber up to date before any recreated bubble may use it.
        setCurrentBubbleNumberNext();
        foreach(Amyuni.PDFCreator.IacObject r in texts)
        {
            r.Delete(true);
        }
        foreach(Amyuni.PDFCreator.IacObject r in shapes)
        {
            int left = r.Coordinates.X;
            int top = r.Coordinates.Y;
            int width = r.Coordinates.Width;
            int height = r.Coordinates.Height;
            int bubbleNumber = getBubbleNumber(r.Name);
            int pageNumber = r.PageNumber; 
            // The format is read before the shape is deleted because it comes from the shape's own
            // attributes.
            BubbleFormat bubbleFormat = bubbleFormatFromShape(r);

            r.Delete(true);
 
            // test using current bubble number
            if (isNextBubbleNumberAvailable(bubbleNumber))
            {
                // A copy of bubble 3 becomes bubble 4 when no shape numbered 4 exists; otherwise
                // it takes currentBubbleNumber, which addBubble then advances.
                addBubble(left + width / 2, top + height / 2, (uint)(bubbleNumber + parent.bubbleFormat.uNumberIncrement), pageNumber, bubbleFormat, true);
            }
            else
            {
                addBubble(left + width / 2, top + height / 2, currentBubbleNumber, pageNumber, bubbleFormat, true);
            }

            foreach (Amyuni.PDFCreator.IacObject o in lines)
            {
                int number = getBubbleNumber(o.Name);
                if (number == bubbleNumber)
                {
                    // addBubble with bSelect true has just set selectedBubble to the recreated
                    // shape, so the new line takes that bubble's "_L" name.
                    Amyuni.PDFCreator.IacObject tempLine = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeArrow, selectedBubble.Name.Replace("_S", "_L"), pageNumber);
                    if (tempLine != null)
                    {
                        tempLine.AttributeByName("ArrowWidth").Value = o.AttributeByName("ArrowWidth").Value;
                        tempLine.AttributeByName("StrokeColor").Value = o.AttributeByName("StrokeColor").Value;
                        tempLine.AttributeByName("ArrowHeadLocation").Value = 0;
                        int arrowHeadWidth = (int)o.AttributeByName("ArrowHeadWidth").Value;
                        // The old line's head width is set to 0 and the saved value applied to the
                        // new line afterwards.
                        o.AttributeByName("ArrowHeadWidth").Value = 0;
                        Rectangle tempLineRect = o.Coordinates;
                        tempLineRect.X = tempLineRect.X + (left - r.Coordinates.X);
                        tempLineRect.Y = tempLineRect.Y + (top - r.Coordinates.Y);
                        tempLine.Coordinates = tempLineRect;
                        tempLine.AttributeByName("ArrowHeadWidth").Value = arrowHeadWidth;
                        o.Delete(true);
                    }
                }
            }
            parent.setBubbleActionStateNone();
        }
    }

    /// <summary>
    /// Closes gaps in the numbering: shapes are visited in number order starting from uStartNumber,
    /// and each one above the next expected number is recreated with that number along with its
    /// text and leader line. With start 1, increment 1 and bubbles 1, 2, 5, 7, the first pass turns
    /// 5 into 3, the second 7 into 4, and later passes change nothing. Only the shape's own look is
    /// kept; the leader line takes the application's style.
    /// </summary>
    public void updateBubbleSequence(bool bAsk = true)
    {
        BubbleFormat bubbleFormat = new BubbleFormat();

        // Copy Bubble format data;
        BubbleFormat.Copy(parent.bubbleFormat, bubbleFormat);

        ArrayList bubbleList = getBubblesList();
        if ( bubbleList.Count == 0 )
            return;

        if (!bAsk || MessageBox.Show("Update Bubble Sequence?", "Bubble Sequence", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            parent.toolStripTextBoxPrompt.Text = "updating bubble sequence...";
            Application.DoEvents();

            System.Collections.Generic.SortedList<int, string> bubbleNumberList = new System.Collections.Generic.SortedList<int, string>();

            int nBubbleNumber;
            foreach (Amyuni.PDFCreator.IacObject o in bubbleList)                   // get the bubble objects (that end in "S")
            {
                if (!o.Name.Contains("_T") && !o.Name.Contains("_L"))
                {
                    nBubbleNumber = getBubbleNumber(o.Name);
                    bubbleNumberList.Add(nBubbleNumber, o.Name);
                }
            }
            // Unchecked uint arithmetic keeps this correct for a start of 0: 0 - 1 wraps to
            // 4294967295 and adding 1 wraps back to 0, so the first bubble is expected at 0.
            uint lastNumber = parent.bubbleFormat.uStartNumber - parent.bubbleFormat.uNumberIncrement;
            for (int i = 0; i < bubbleNumberList.Count; i++)
            {
                foreach (System.Collections.Generic.KeyValuePair<int, string> kvp in bubbleNumberList)
                {
                    string sBubbleNumber = kvp.Value;
                    uint bubbleNumber = (uint)getBubbleNumber(sBubbleNumber);

                    // Only numbers above the expected one are moved; an equal or lower number just
                    // becomes the new last number.
                    if (lastNumber + parent.bubbleFormat.uNumberIncrement < bubbleNumber)
                    {
                        uint newBubbleNumber = lastNumber + parent.bubbleFormat.uNumberIncrement;
                        string sText = sBubbleNumber.Replace("_S", "_T");
                        string sLine = sBubbleNumber.Replace("_S", "_L");
                        string sNewBubbleNumber = BUBBLE_NAME + newBubbleNumber + "_S";


                        Amyuni.PDFCreator.IacObject oShape = pdfCreator.Document.ObjectByName(sBubbleNumber);
                        if (oShape != null)                                                         // should always get into the loop
                        {
                            Amyuni.PDFCreator.IacObject oText = pdfCreator.Document.ObjectByName(sText);
                            Amyuni.PDFCreator.IacObject oLine = pdfCreator.Document.ObjectByName(sLine);
                            // remove this shape from the list - we re-add it later
                            bubbleNumberList.Remove(kvp.Key);


                            // remember where it was
                            int left = oShape.Coordinates.X;
                            int top = oShape.Coordinates.Y;
                            int width = oShape.Coordinates.Width;
                            int height = oShape.Coordinates.Height;
                            int pageNumber = oShape.PageNumber;


                            // delete/create line its a special case
                            if (oLine != null)
                            {
                                // The new line's name comes from the new number directly, because
                                // addBubble below is called without selection and does not update
                                // selectedBubble.
                                Amyuni.PDFCreator.IacObject tempLine = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeArrow, sNewBubbleNumber.Replace("_S", "_L"), pageNumber);
                                if (tempLine != null)
                                {
                                    tempLine.AttributeByName("ArrowWidth").Value = parent.bubbleFormat.fStrokeWidthLL;
                                    tempLine.AttributeByName("ArrowHeadWidth").Value = parent.bubbleFormat.fArrowHeadWidthLL;
                                    tempLine.AttributeByName("StrokeColor").Value = UintToABGR(parent.bubbleFormat.uStrokeColorLL);
                                    tempLine.Coordinates = oLine.Coordinates;
                                }
                                oLine.Delete(true);
                            }
                            // Read while the shape and text still exist, since the format comes
                            // from them.
                            bubbleFormat = bubbleFormatFromShape(oShape);
                           

                            // delete the shape and the text - we must add a new ones but not (yet) set the new bubbles as current (false)
                            oShape.Delete(true);
                            if (oText != null)
                                oText.Delete(true);



                            // bSelect false leaves the selection and selectedBubble unchanged
                            // during renumbering.
                            addBubble(left + width / 2, top + height / 2, lastNumber + parent.bubbleFormat.uNumberIncrement, pageNumber, bubbleFormat, false);

                            // add the shape back to the list
                            bubbleNumberList.Add((int)newBubbleNumber, sNewBubbleNumber);
                            lastNumber = newBubbleNumber;                  
                            // The list was changed, so the enumeration stops; the next outer pass
                            // rescans from the lowest key and sets lastNumber again from the first
                            // entry.
                            break;                                              // there may be modifications to the list
                        }
                    }
                    lastNumber = bubbleNumber;
                }                
            }
            setCurrentBubbleNumberNext();
            parent.toolStripTextBoxPrompt.Text = "";
        }
    }


    /// <summary>
    /// Replaces the whole selection with the given objects and records them in selectedBubbleList,
    /// which must already be non-null.
    /// </summary>
    public void selectBubbles(ArrayList newBubblesList)
    {
        pdfCreator.Document.SelectAllObjects(false);
        selectedBubbleList.Clear();

        foreach (Amyuni.PDFCreator.IacObject o in newBubblesList)
        {
            if (o != null)
            {
                o.Selected = true;
                selectedBubbleList.Add(o);
            }
        }
    }
    
    /// <summary>
    /// Collects selected bubble parts (shape, text and line) from every page in page order.
    /// </summary>
    public ArrayList getSelectedBubblesList()
    {
        ArrayList   list = new ArrayList();

        for (int pg = 1; pg <= pdfCreator.Document.PageCount; pg++)
        {
            Amyuni.PDFCreator.IacPage    page = pdfCreator.Document.GetPage(pg);
            Amyuni.PDFCreator.IacAttribute attr = page.AttributeByName("Objects");
            ArrayList pageList = (ArrayList)attr.Value;

            foreach (object o in pageList)
            {
                if (o != null)
                {
                    Amyuni.PDFCreator.IacObject     obj = (Amyuni.PDFCreator.IacObject)o;

                    if (obj.Selected && (obj.Name.Length > BUBBLE_NAME.Length) && !isNonBubbleObject(obj) && (obj.Name.Substring(0, BUBBLE_NAME.Length) == BUBBLE_NAME) )
                    {
                        list.Add(obj);
                    }
                }
            }
        }
        return list;
    }
    /// <summary>
    /// Collects selected BubbleExpertObject-named objects from every page.
    /// </summary>
    public ArrayList getSelectedNonBubblesList()
    {
        ArrayList list = new ArrayList();

        for (int pg = 1; pg <= pdfCreator.Document.PageCount; pg++)
        {
            Amyuni.PDFCreator.IacPage page = pdfCreator.Document.GetPage(pg);
            Amyuni.PDFCreator.IacAttribute attr = page.AttributeByName("Objects");
            ArrayList pageList = (ArrayList)attr.Value;

            foreach (object o in pageList)
            {
                if (o != null)
                {
                    Amyuni.PDFCreator.IacObject obj = (Amyuni.PDFCreator.IacObject)o;

                    if (obj.Selected && isNonBubbleObject(obj))
                    {
                        list.Add(obj);
                    }
                }
            }
        }
        return list;
    }
    /// <summary>
    /// Sets currentBubbleNumber to the larger of uStartNumber and the highest shape number, then
    /// adds the increment if any bubble part exists: start 1, increment 2 and shapes 1, 3, 9 give
    /// 11, and no bubbles give 1. In sub-bubble mode the number stays at that maximum and the
    /// parent's start letter advances instead, 'z' wrapping to 'a', while currentBubbleLetter keeps
    /// the letter read on entry.
    /// </summary>
    public void setCurrentBubbleNumberNext()
    {
        currentBubbleNumber = parent.bubbleFormat.uStartNumber;
        currentBubbleLetter = parent.bubbleFormat.cStartLetter;

        ArrayList   list = getBubblesList();

        foreach (Amyuni.PDFCreator.IacObject o in list)
        {
            if ((o != null) && !o.Name.Contains("_T") && !o.Name.Contains("_L"))
            {
                int nBubbleNumber = getBubbleNumber(o.Name);

                if (nBubbleNumber > currentBubbleNumber)
                {
                    currentBubbleNumber = (uint)nBubbleNumber;
                }

                if (parent.bubbleFormat.bSubBubble)
                {
                    currentBubbleLetter = parent.bubbleFormat.cStartLetter;
                }
            }
        }
        // Counts texts and lines as well, so any bubble part makes the counter advance.
        if (list.Count > 0)
        {
            if (parent.bubbleFormat.bSubBubble)
            {
                if (parent.bubbleFormat.cStartLetter == 'z')
                {
                    parent.bubbleFormat.cStartLetter = 'a';
                }
                else
                {
                    parent.bubbleFormat.cStartLetter++;
                }
            }
            else
            {
                currentBubbleNumber += parent.bubbleFormat.uNumberIncrement;
            }
        }
    }

    /// <summary>
    /// True when no bubble shape already has the given number plus the increment: with shapes 1, 2,
    /// 3 and increment 1, checking 3 gives true (4 is free) and checking 1 gives false.
    /// </summary>
    private bool isNextBubbleNumberAvailable(int uBubbleNumber)
    {
        ArrayList   list = getBubblesList();
        int         nextBubbleNumber = uBubbleNumber + (int)parent.bubbleFormat.uNumberIncrement;
        bool        retVal = false;

        foreach (Amyuni.PDFCreator.IacObject o in list)
        {
            if ((o != null) && !o.Name.Contains("_T") && !o.Name.Contains("_L"))
            {
                int nBubbleNumber = getBubbleNumber(o.Name);
                if (nBubbleNumber == nextBubbleNumber)
                {
                    retVal = true;
                    break;
                }
            }
        }

        return !retVal;
    }

    /// <summary>
    /// Inserts a bubble after the one chosen in InsertBubbleForm; an index of -1 inserts before the
    /// first and uses its page. Choosing the last bubble appends with currentBubbleNumber; a free
    /// following number is used directly; otherwise every later bubble is moved up by the
    /// increment, highest first, and the new bubble takes the freed number. With bubbles 1 to 4 and
    /// bubble 2 chosen, 4 becomes 5, 3 becomes 4 and the new bubble is 3.
    /// </summary>
    private void insertBubble(int x, int y)
    {
        ArrayList   list = getBubblesList();
        var sortedList = new System.Collections.Generic.SortedList<int, string>();
        int         nPageNumber = 0;
        uint        insertNumber ;
        string      sBubbleNumber = "";

        foreach (Amyuni.PDFCreator.IacObject o in list)
        {
            if ((o != null) && !o.Name.Contains("_T") && !o.Name.Contains("_L"))
            {
                int nBubbleNumber = getBubbleNumber(o.Name);
                sortedList.Add(nBubbleNumber, o.Name);
            }
        }

        using (InsertBubbleForm frm = new InsertBubbleForm(sortedList))
        {
            if (frm.ShowDialog() == DialogResult.OK)
            {
                int idx = frm.selectedIdx;
                if (idx == -1)
                {
                    insertNumber = 0;
                }
                else
                {
                    // Cuts the name after the two-character suffix, so "Bubble3_S" is used even if
                    // the stored name has more after it.
                    sBubbleNumber = sortedList.Values[idx].Substring(0, sortedList.Values[idx].IndexOf('_') + 2);
                    insertNumber = (uint)getBubbleNumber(sBubbleNumber);
                }
                Amyuni.PDFCreator.IacObject o = pdfCreator.Document.ObjectByName(sortedList.Values[Math.Max(idx, 0)]);
                nPageNumber = o.PageNumber;

                // The candidate name always adds 1 to the chosen number, whatever the increment.
                string sNewBubbleNumber = BUBBLE_NAME + ++insertNumber + "_S";
                pdfCreator.Document.GetPage(pdfCreator.Document.CurrentPageNumber).Refresh();

                if (idx == sortedList.Count - 1)
                {
                    addBubble(x, y, currentBubbleNumber, nPageNumber, parent.bubbleFormat, false);
                }
                else if (pdfCreator.Document.ObjectByName(sNewBubbleNumber) == null)
                {
                    addBubble(x, y, insertNumber, nPageNumber, parent.bubbleFormat, false);
                }
                else
                {
                    string nextKey = (idx == sortedList.Count - 1)  ? "" : sortedList.Values[idx + 1];
                    int nextBubbleNumber = (nextKey == "") ? 0 : getBubbleNumber(nextKey);

                    bool bContains = sortedList.ContainsValue(nextKey);

                    // update all bubbles past the insertion number
                    if (bContains)
                    {
                        string sText;
                        string sLine;
                        String newNumber;

                        pdfCreator.Document.AutoRefresh = false;

                        // j starts at the last index and moves down once per pass. Because the
                        // highest bubble is moved first, each new name is already free, and the
                        // moved entry sorts back into index j, so indices below it stay valid.
                        for(int i = idx+1, j = sortedList.Count-1; i< sortedList.Count;i++)
                        {
                            // SortedList has no Reverse of its own, so this is the LINQ Reverse,
                            // walking the entries from the highest key down.
                            foreach (System.Collections.Generic.KeyValuePair<int, string> kvp in sortedList.Reverse())
                            {
                                if (j >= idx + 1)
                                {
                                    int keyIdx = sortedList.Keys[j];
                                    if (keyIdx == kvp.Key)
                                    {                    
                                        int nNewBubbleNumber = kvp.Key + (int)parent.bubbleFormat.uNumberIncrement;
                                        sBubbleNumber = sortedList.Values[j].Substring(0, sortedList.Values[j].IndexOf('_') + 2);
                                        sText = sBubbleNumber.Replace("_S", "_T");
                                        sLine = sBubbleNumber.Replace("_S", "_L");
                                        newNumber = BUBBLE_NAME + nNewBubbleNumber + "_S";



                                        Amyuni.PDFCreator.IacObject oShape = pdfCreator.Document.ObjectByName(sortedList.Values[j]);
                                        if (oShape != null)                                                         // should always get into the loop
                                        {
                                            Amyuni.PDFCreator.IacObject oText = pdfCreator.Document.ObjectByName(sText);
                                            Amyuni.PDFCreator.IacObject oLine = pdfCreator.Document.ObjectByName(sLine);

                                            // remove this shape from the list - we re-add it later
                                            if (j >= sortedList.Count) 
                                            {
                                                break;
                                            }
                                            sortedList.RemoveAt(j);


                                            // remember where it was
                                            int left = oShape.Coordinates.X;
                                            int top = oShape.Coordinates.Y;
                                            int width = oShape.Coordinates.Width;
                                            int height = oShape.Coordinates.Height;


                                            // create a new object like the one we want to move
                                            addBubble(left + width / 2, top + height / 2, (uint)nNewBubbleNumber, oShape.PageNumber, parent.bubbleFormat, true);

                                            // delete/create line its a special case
                                            if (oLine != null)
                                            {
                                                // selectedBubble is the shape addBubble just created
                                                // selected, so the line follows the moved bubble's
                                                // new name.
                                                Amyuni.PDFCreator.IacObject tempLine = createNewObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeArrow, selectedBubble.Name.Replace("_S", "_L"), oShape.PageNumber);
                                                tempLine.AttributeByName("ArrowWidth").Value = parent.bubbleFormat.fStrokeWidthLL;
                                                tempLine.AttributeByName("StrokeColor").Value = UintToABGR(parent.bubbleFormat.uStrokeColorLL);
                                                tempLine.AttributeByName("ArrowHeadLocation").Value = 0;
                                                tempLine.AttributeByName("ArrowHeadWidth").Value = parent.bubbleFormat.fArrowHeadWidthLL;
                                                tempLine.Coordinates = oLine.Coordinates;
                                                oLine.Delete(true);
                                            }

                                            // delete the old shape and text
                                            oShape.Delete(true);
                                            if (oText != null)
                                            {
                                                oText.Delete(true);
                                            }

                                            // add the shape back to the list
                                            sortedList.Add(nNewBubbleNumber, newNumber);
                                            break;                                              // there may be modifications to the sorted list
                                        }
                                    }
                                }
                            }
                            j--;
                        }
                    }
                    // addBubble advances the counter only when it is handed currentBubbleNumber,
                    // so the counter is set to the inserted number for the call and restored
                    // afterwards, leaving it as it was.
                    uint temp = currentBubbleNumber;
                    currentBubbleNumber = (uint)nextBubbleNumber;

                    addBubble(x, y, currentBubbleNumber, nPageNumber, parent.bubbleFormat, false);

                    currentBubbleNumber = temp;
                    pdfCreator.Document.AutoRefresh = true;
                    
                }
                // Optionally closes any numbering gaps without asking.
                if (frm.bUpdateBubbleSequence)
                {
                    updateBubbleSequence(false);
                }
            }
        }
        // Runs whether or not the dialog was confirmed, returning to the plain select state with
        // nothing selected.
        parent.setBubbleActionStateNone();
        pdfCreator.DoCommandTool(Amyuni.PDFCreator.IacCommandTool.actXCommandToolEditDeselectObjects);    // deselect all
    }

    /// <summary>
    /// Counts bubble shapes on the current page whose rectangle contains the point.
    /// Rectangle.Contains includes the left and top edges and excludes the right and bottom ones:
    /// for (10,10,20,20), (10,10) is inside and (30,30) is not.
    /// </summary>
    private int getBubbleCountAtLocation(int x, int y)
    {
        int count = 0;
        Rectangle    box;
        Point        point = new Point(x, y);

        ArrayList    list = getCurrentObjectList();

        foreach (Amyuni.PDFCreator.IacObject o in list)
        {
            if ((o != null) && isBubbleShape(o))
            {
                box = o.Coordinates;
                if (box.Contains(point))
                {
                    count ++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Returns every bubble on the current page whose shape contains the point, each shape followed
    /// by its text and leader line when they exist, in page order.
    /// </summary>
    private ArrayList getBubblesAtLocation(int x, int y)
    {
        ArrayList   list = new ArrayList();
        Rectangle    box;
        Point        point = new Point(x, y);

        ArrayList    objectsList = getCurrentObjectList();

        foreach (Amyuni.PDFCreator.IacObject o in objectsList)
        {
            if ((o != null) && isBubbleShape(o))
            {
                box = o.Coordinates;
                if (box.Contains(point))
                {
                    list.Add(o);
                    string name = o.Name;
                    string sTextName = name.Replace("_S", "_T");
                    string sLineName = name.Replace("_S", "_L");
                    Amyuni.PDFCreator.IacObject oText = pdfCreator.Document.ObjectByName(sTextName);
                    if (oText != null)
                    {
                        list.Add(oText);
                    }
                    Amyuni.PDFCreator.IacObject oLine = pdfCreator.Document.ObjectByName(sLineName);
                    if (oLine != null)
                    {
                        list.Add(oLine);
                    }
                }

            }
        }

        return list;
    }

    /// <summary>
    /// Returns all non-bubble objects at the point, last in the page's object list first.
    /// </summary>
    private ArrayList getNonBubblesAtLocation(int x, int y)
    {
        ArrayList    list = new ArrayList();
        Rectangle    box;
        Point        point = new Point(x, y);

        ArrayList    objectsList = getCurrentObjectList();
        objectsList.Reverse();

        foreach (Amyuni.PDFCreator.IacObject o in objectsList)
        {
            if ((o != null) && isNonBubbleObject(o))
            {
                box = o.Coordinates;
                if (box.Contains(point))
                {
                    list.Add(o);
                }

            }
        }

        return list;
    }

    /// <summary>
    /// Walks the current page from the end of its object list and returns the first bubble shape
    /// containing the point, followed by its text and line when present; both branches break, so at
    /// most one bubble is returned.
    /// </summary>
    private ArrayList getTopBubbleAtLocation(int x, int y)
    {
        ArrayList    list = new ArrayList();
        Rectangle    box;
        Point        point = new Point(x, y);

        ArrayList    objectsList = getCurrentObjectList();
        objectsList.Reverse();

        foreach (Amyuni.PDFCreator.IacObject o in objectsList)
        {
            if ((o != null) && isBubbleShape(o))
            {
                box = o.Coordinates;
                if (box.Contains(point))
                {
                    list.Add(o);
                    string name = o.Name;
                    string sTextName = name.Replace("_S", "_T");
                    string sLineName = name.Replace("_S", "_L");
                    Amyuni.PDFCreator.IacObject oText = pdfCreator.Document.ObjectByName(sTextName);
                    if (oText != null)
                    {
                        list.Add(oText);
                    }
                    Amyuni.PDFCreator.IacObject oLine = pdfCreator.Document.ObjectByName(sLineName);
                    if (oLine != null)
                    {
                        list.Add(oLine);
                        break;
                    }
                    else
                    {
                        break;
                    }
                    
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Returns at most one object: the non-bubble object last in the page's object list that
    /// contains the point.
    /// </summary>
    private ArrayList getTopNonBubbleAtLocation(int x, int y)
    {
        ArrayList    list = new ArrayList();
        Rectangle    box;
        Point        point = new Point(x, y);

        ArrayList    objectsList = getCurrentObjectList();
        objectsList.Reverse();

        foreach (Amyuni.PDFCreator.IacObject o in objectsList)
        {
            if ((o != null) && isNonBubbleObject(o))
            {
                box = o.Coordinates;
                if (box.Contains(point))
                {
                    list.Add(o);
                    break;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Extends the selection from each selected shape to its text and leader line and stores the
    /// bubble parts selected before the extension in selectedBubbleList, returning their count.
    /// </summary>
    private int selectSelectedBubbleParts()
    {       
        selectedBubbleList = getSelectedBubblesList();

        if (selectedBubbleList.Count == 0)
        {
            return 0;
        }

        foreach (Amyuni.PDFCreator.IacObject o in selectedBubbleList)
        {
            if ((o != null) && isBubbleShape(o))
            {
                string s = o.Name;
                string sText = s.Replace("_S", "_T");
                string sLine = s.Replace("_S", "_L");

                Amyuni.PDFCreator.IacObject oText = pdfCreator.Document.ObjectByName(sText);
                if (oText != null)
                {
                    oText.Selected = true;
                }
                Amyuni.PDFCreator.IacObject oLine = pdfCreator.Document.ObjectByName(sLine);
                if (oLine != null)
                {
                    oLine.Selected = true;
                }
            }
        }
        return (selectedBubbleList.Count);
    }

    /// <summary>
    /// Formats the low three bytes as hex text, the byte at bits 16 to 23 first: 0xFF112233 gives
    /// "0X112233", dropping the top byte.
    /// </summary>
    private uint removeAlpha(uint uColor)
    {
        // remove the alpha value
        byte blue  = (byte)(uColor >> 16);
        byte green = (byte)(uColor >> 8);
        byte red   = (byte)uColor;

        string text = String.Format("0X{0:X2}{1:X2}{2:X2}", blue, green, red);

        return Convert.ToUInt32(text);

    }

    /// <summary>
    /// Counts selected objects on all pages and shows msg when it is non-empty and fewer than
    /// minSelect are selected: minSelect 2 with one selection shows the message and returns 1.
    /// </summary>
    public int SelectedCnt(string msg, int minSelect)
    {
        getSelectedObjectsList();
        if ( msg != "" && selectedObjects.Count < minSelect)
        {
            MessageBox.Show(msg);
        }
        return (selectedObjects.Count);
    }
    
    /// <summary>
    /// Rebuilds the shared selectedObjects list from every page; methods that read the field call
    /// this first.
    /// </summary>
    private void getSelectedObjectsList()     // get a list of selected objects
    {
        selectedObjects.Clear();
        for (int pg = 1; pg <= pdfCreator.Document.PageCount; pg ++)
        {
            Amyuni.PDFCreator.IacPage    page = pdfCreator.Document.GetPage(pg);
            Amyuni.PDFCreator.IacAttribute attr = page.AttributeByName("Objects");
            ArrayList list = (ArrayList)attr.Value;

            foreach (object o in list)
            {
                if (o != null)
                {
                    Amyuni.PDFCreator.IacObject     obj = (Amyuni.PDFCreator.IacObject)o;

                    if (obj.Selected)
                    {
                        selectedObjects.Add(obj);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The handlers that only return a fixed value do no work of their own; they exist because the
    /// constructor registers a handler for each of these events.
    /// </summary>
    public int pdfCreator_FireBeforeDelete(object obj, EventArgs args)
    {
        return 1;
    }

    /// <summary>
    /// Tells the parent window to update its multiple-selection buttons whenever the control
    /// refreshes.
    /// </summary>
    public void pdfCreator_FireRefresh(object sender, EventArgs args)
    {
        NotifyEventArgs notifyArgs = new NotifyEventArgs();

        notifyArgs.Message = "EnableMultipleSelectionButtons";
        parentNotify(notifyArgs);

        return;
    }

    public int pdfCreator_FireClickHyperlink(object obj, Amyuni.PDFCreator.IacEventArgs args)
    {
        return 1;
    }

    /// <summary>
    /// Asks before each page is printed, showing the page number from the event, and returns 1 for
    /// Yes and 0 for No.
    /// </summary>
    public int pdfCreator_FirePrintPage(object obj, Amyuni.PDFCreator.IacEventArgs args)
    {
        int rtnVal = 0;

        string msg =  String.Format("Print page number {0} ?", args.value.ToString());
        string text = "Print";
        MessageBoxButtons buttons = MessageBoxButtons.YesNo;
        DialogResult result = MessageBox.Show(this, msg, text, buttons,
            MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

        if (result == DialogResult.Yes)
        {
            rtnVal = 1;

        }
        return rtnVal;
    }
    private int pdfCreator_FireActivateObject(object sender, Amyuni.PDFCreator.IacEventArgs e)
    {
        return 1;
    }
    private int pdfCreator_FireContextSensitiveMenu(object sender, EventArgs e)
    {
        return 1;
    }
    private int pdfCreator_FireLoadPage(object sender, Amyuni.PDFCreator.IacEventArgs e)
    {
        return 1;
    }
    private int pdfCreator_FireEvaluateExpression(object sender, Amyuni.PDFCreator.IacEventArgsEvaluateExpression e)
    {
        return 1;
    }
    private int pdfCreator_FireProcessingProgress(object sender, Amyuni.PDFCreator.IacEventArgsProcessingProgress e)
    {
        return 1;
    }

    private void pdfCreator_FireObjectTextChange(object sender, Amyuni.PDFCreator.IacEventArgs e)
    {
    }

    private int pdfCreator_FireSavePage(object sender, Amyuni.PDFCreator.IacEventArgs e)
    {
        return 1;
    }

    /// <summary>
    /// Notifies the parent of the change and then keeps the selection consistent with the tool in
    /// use: the select tool drops non-bubble objects from the current page's selection, no tool
    /// drops bubble parts, and any other tool extends a selected part to its whole bubble.
    /// </summary>
    private void pdfCreator_FireSelectedObjectChange2(object sender, EventArgs e)
    {
        NotifyEventArgs args = new NotifyEventArgs();

        args.Message = "EnableMultipleSelectionButtons";
        parentNotify(args);

        if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.select)
        {
            selectBubbles();
        }
        else if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.none)
        {
            deSelectBubbles();
        }
        else
        {
            bool bSelected = false;
            string name, sTextName, sLineName;

            // get list of selected objects
            getSelectedObjectsList();

            ArrayList selected = new ArrayList();
            ArrayList unselected = new ArrayList();

            // go through selected list and make sure all bubble parts are selected
            foreach (Amyuni.PDFCreator.IacObject o in this.selectedObjects)
            {
                if (o != null)
                {
                    // && binds tighter than ||, so this reads (long name and "_S") or "_T" or
                    // "_L"; a text or line part qualifies without the length test.
                    if ((o.Name.Length > BUBBLE_NAME.Length) && o.Name.Contains("_S") ||
                        o.Name.Contains("_T") || o.Name.Contains("_L") )
                    {
                        // Each entry came from the selected list and was selected when it was
                        // built, so its bubble's shape, text and line normally end up in the
                        // selected list.
                        bSelected = o.Selected;

                        // Rebuilds the shape name from the text before the first underscore:
                        // "Bubble4_T" gives "Bubble4_S".
                        name = o.Name.Substring(0, o.Name.IndexOf('_')) + "_S";
                        sTextName = name.Replace("_S", "_T");
                        sLineName = name.Replace("_S", "_L");

                        Amyuni.PDFCreator.IacObject  oText = pdfCreator.Document.ObjectByName(sTextName);
                        if (oText != null)
                        {
                            if (oText.Selected)
                                bSelected = true;
                        }

                        Amyuni.PDFCreator.IacObject  oLine = pdfCreator.Document.ObjectByName(sLineName);
                        if (oLine != null)
                        {
                            if (oLine.Selected)
                                bSelected = true;
                        }
                        if (bSelected )
                        {
                            selected.Add(o);
                            if (oText != null)
                            {
                                selected.Add(oText);
                            }
                            if (oLine != null)
                            {
                                selected.Add(oLine);
                            }
                        }
                        else
                        {
                            unselected.Add(o);
                            if (oText != null)
                            {
                                unselected.Add(oText);
                            }
                            if (oLine != null)
                            {
                                unselected.Add(oLine);
                            }
                        }
                    }
                }
            }
            foreach (Amyuni.PDFCreator.IacObject o in selected)
            {
                if (o != null)
                {
                    o.Selected = true;
                }
            }
            foreach (Amyuni.PDFCreator.IacObject o in unselected)
            {
                if (o != null)
                {
                    o.Selected = false;
                }
            }
        }
    }

    private void pdfCreator_FireSelectedObjectChange(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Shows the pointer position reported by the control in the two boxes at the top of the
    /// window.
    /// </summary>
    private int pdfCreator_FireMouseMove(object sender, Amyuni.PDFCreator.IacEventArgs e)
    {
        textBoxMouseX.Text = e.x.ToString();
        textBoxMouseY.Text = e.y.ToString();
        return 1;
    }

    /// <summary>
    /// A right click cancels the active tool and returns to plain selection.
    /// </summary>
    private int pdfCreator_FireMouseRightButtonDown(object sender,  Amyuni.PDFCreator.IacEventArgs e)
    {
        // come back to select state
        parent.setBubbleActionStateNone();
        return 1;
    }

    private int pdfCreator_FireKeyUp(object sender, Amyuni.PDFCreator.IacKeyboardEventArgs e)
    {
        return 0;
    }

    /// <summary>
    /// Escape clears the selection and the tool; Delete asks first about selected bubbles and then
    /// separately about selected objects; arrow keys move every selected object by a twentieth of
    /// the nominal bubble width, e.g. 30 / 20 = 1, and widths under 20 give a step of 0. The
    /// handler returns 0 in every case.
    /// </summary>
    private int pdfCreator_FireKeyDown(object sender, Amyuni.PDFCreator.IacKeyboardEventArgs e)
    {
        if (e.key == (int)Keys.Escape)
        {
            pdfCreator.Document.SelectAllObjects(false);    // Deselect all selected objects
            parent.setBubbleActionStateNone();              // stop whatever tool we are using and go to the select state
        }
        else if (e.key == (int)Keys.Delete)  // delete object
        {
            deleteSelectedBubbles();
            deleteSelectedObjects();
        }
        else if (e.key == (int)Keys.Up || e.key == (int)Keys.Down || e.key == (int)Keys.Left || e.key == (int)Keys.Right)
        {
            Rectangle box;
            int nudge = (int)parent.bubbleFormat.fShapeWidth / 20;

            getSelectedObjectsList();

            foreach (Amyuni.PDFCreator.IacObject o in selectedObjects)
            {
                if (o != null)
                {
                    box = o.Coordinates;
                    if (e.key == (int)Keys.Up)
                    {
                        box.Y -= nudge;
                    }
                    else if (e.key == (int)Keys.Down)
                    {
                        box.Y += nudge;
                    }
                    else if (e.key == (int)Keys.Left)
                    {
                        box.X -= nudge;
                    }
                    else if (e.key == (int)Keys.Right)
                    {
                        box.X += nudge;
                    }
                    o.Coordinates = box;
                }
            }
        }
 
        return 0;
    }

    /// <summary>
    /// Styles and names each new object, whether the control created it or createNewObject
    /// forwarded it. Fields and tables get a black border of width 1, and drawing shapes get the
    /// application's shape stroke, plus fill for closed shapes. For bubble shapes addBubble
    /// overwrites these values right after creation.
    /// </summary>
    int  pdfCreator_FireNewObject(object sender, Amyuni.PDFCreator.IacEventArgs e)
    {
 	    if (e.acObject != null)
	    {
            Amyuni.PDFCreator.IacAttribute attr = e.acObject.AttributeByName("ObjectType");

            if (attr != null) 
            {
                if ((Amyuni.PDFCreator.IacObjectType)attr.Value == Amyuni.PDFCreator.IacObjectType.actObjectTypeField)
	            {
                    e.acObject.AttributeByName("BorderWidth").Value = 1;
                    e.acObject.AttributeByName("BorderColor").Value = Color.Black;        // text field
	            }
                else if ((Amyuni.PDFCreator.IacObjectType)attr.Value == Amyuni.PDFCreator.IacObjectType.actObjectTypeTable)
	            {
                    e.acObject.AttributeByName("BorderWidth").Value = 1;
                    e.acObject.AttributeByName("BorderColor").Value = Color.Black;        // table cell
	            }
                else if ((Amyuni.PDFCreator.IacObjectType)attr.Value == Amyuni.PDFCreator.IacObjectType.actObjectTypeEllipse ||
                    (Amyuni.PDFCreator.IacObjectType)attr.Value == Amyuni.PDFCreator.IacObjectType.actObjectTypeLine ||
                    (Amyuni.PDFCreator.IacObjectType)attr.Value == Amyuni.PDFCreator.IacObjectType.actObjectTypePolygon ||
                    (Amyuni.PDFCreator.IacObjectType)attr.Value == Amyuni.PDFCreator.IacObjectType.actObjectTypeRoundedRectangle ||
                    (Amyuni.PDFCreator.IacObjectType)attr.Value == Amyuni.PDFCreator.IacObjectType.actObjectTypeRectangle)
                    {
                    e.acObject.AttributeByName("StrokeColor").Value = UintToABGR(parent.bubbleFormat.uStrokeColorShape);// default frame border color;
                    e.acObject.AttributeByName("StrokeWidth").Value = parent.bubbleFormat.fStrokeWidthShape;
                    // ellipse, rounded rectangle or rectangle
                    if((Amyuni.PDFCreator.IacObjectType)attr.Value == Amyuni.PDFCreator.IacObjectType.actObjectTypeEllipse ||
                        (Amyuni.PDFCreator.IacObjectType)attr.Value == Amyuni.PDFCreator.IacObjectType.actObjectTypeRoundedRectangle ||
                        (Amyuni.PDFCreator.IacObjectType)attr.Value == Amyuni.PDFCreator.IacObjectType.actObjectTypeRectangle)
                    {
                        e.acObject.AttributeByName("FillStyle").Value = (int)parent.bubbleFormat.uFillStyleShape;  // fill with color
                        e.acObject.AttributeByName("BackColor").Value = UintToABGR(parent.bubbleFormat.uFillColorShape);  // fill color
                    }
                }
            }


            // Names not starting with "Bubble" get "BubbleExpertObject-<count>-<type>", where
            // count is the number of objects on the current page at that moment: 7 objects and a
            // line give "BubbleExpertObject-7-line".
            if (e.acObject.Name.Substring(0, BUBBLE_NAME.Length) != BUBBLE_NAME)     // not a bubble shape
            {
                string sObj = getObjectTypeString(e.acObject);              // object type as string
                Amyuni.PDFCreator.IacPage   page = pdfCreator.Document.CurrentPage;
                Amyuni.PDFCreator.IacAttribute attr1 = page.AttributeByName("Objects");
                ArrayList listOld = (ArrayList)attr1.Value;
                int oldCount = listOld.Count;
                e.acObject.Name="BubbleExpertObject-" + oldCount + "-" + sObj;
            }
            lastCreatedObject = e.acObject;
        }

        return 1;
    }

    /// <summary>
    /// Finishes the pending action once the mouse is released. In the copy-paste and cut-paste
    /// selection states it starts the parent's operation when bubbles are selected. In the select
    /// state, if no bubble was selected yet and several bubbles overlap the point, the user picks
    /// All or Top; Top selects only the uppermost.
    /// </summary>
    private int pdfCreator_FireMouseUp(object sender, Amyuni.PDFCreator.IacEventArgs e)
    {
        if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.selectCopyPaste)
        {
            selectedBubbleList = getSelectedBubblesList();
            if (selectedBubbleList.Count > 0)
            {
                parent.DoOperationBubbleCopyPaste();
            }
        }
        if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.selectCutPaste)
        {
            selectedBubbleList = getSelectedBubblesList();
            if (selectedBubbleList.Count > 0)
        {
                parent.DoOperationBubbleCutPaste();
            }
        }
        if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.select)
        {
            if (selectSelectedBubbleParts() == 0)
            {

                bool bExclusive = false;
                if (getBubbleCountAtLocation(e.x, e.y) > 1)
                {
                    // MessageBoxManager relabels OK and Cancel as "All" and "Top" for the one box
                    // shown between Register and Unregister.
                    MessageBoxManager.OK = "All";
                    MessageBoxManager.Cancel = "Top";
                    MessageBoxManager.Register();

                    if (MessageBox.Show(this, "Select All or Top bubble at this location?", "Selection", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        bExclusive = true;
                    }
                    MessageBoxManager.Unregister();
                }
                selectBubble(e.x, e.y, bExclusive);
            }
            // Refreshing the control updates the formatting toolbar for the new selection.
            pdfCreator.Refresh();      // updates the formatting tool bar
        }

        return 0;
    }

    /// <summary>
    /// Without a bubble tool, the object tool state deletes, cuts or copies the top non-bubble
    /// object under the click. With a bubble tool, a click on already selected bubbles returns 1
    /// straight away; otherwise the state decides whether to select, draw a leader line, add, add a
    /// sub-label, insert, delete or paste. The add, sub-label and insert tools return 0 and the
    /// other paths return 1.
    /// </summary>
    private int pdfCreator_FireMouseDown(object sender, Amyuni.PDFCreator.IacEventArgs e)
    {
        if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.none)
        {
            if (parent.objectActionState.state == AppForm.objectActionStateENUM.delete)
            {
                deleteObject(e.x, e.y);
            }
            else if (parent.objectActionState.state == AppForm.objectActionStateENUM.cut)
            {
                cutObject(e.x, e.y);
            }
            else if (parent.objectActionState.state == AppForm.objectActionStateENUM.copypaste)
            {
                copyObject(e.x, e.y);
            }
        }
        else
        {

            // check for MouseDown with selected bubbles
            selectedBubbleList = getSelectedBubblesList();
            // The count covers parts, so a single selected shape with its text counts 2 and goes
            // on to the bounding-box test instead.
            if (selectedBubbleList.Count == 1 && getBubbleCountAtLocation(e.x, e.y) >= 1)
            {
                // cannot use select tool as there are currently selected bubbles - have to click them first
                // assuming user is clicking on the selected bubble - clicking on an unselected one will cause clicks to fall through
                return 1;
            }
            else if (selectedBubbleList.Count > 0)
            {
                Rectangle box = new Rectangle();
                // Unlike Rectangle.Contains, this test includes the right and bottom edges of the
                // box.
                if (getSelectedBubblesBoundingBox(ref box) && (e.x >= box.X) && (e.x <= box.X + box.Width) && (e.y >= box.Y) && (e.y <= box.Y + box.Height))
                {
                    // cannot use select tool as there are currently selected bubbles - have to click them first
                    // assuming user is clicking on the selected bubble - clicking on an unselected one will cause clicks to fall through
                    return 1;
                }
            }

            if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.select)
            {
                bool bExclusive = true;
                if (getBubbleCountAtLocation(e.x, e.y) > 1)
                {
                    MessageBoxManager.OK = "All";
                    MessageBoxManager.Cancel = "Top";
                    MessageBoxManager.Register();

                    if (MessageBox.Show(this, "Select All or Top bubble at this location?", "Selection", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        bExclusive = false;
                    }
                    MessageBoxManager.Unregister();
                }
                selectBubble(e.x, e.y, bExclusive);
            }
            else if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.leaderline1)
            {
                addBubbleLeaderLineStep1(e.x, e.y);
            }
            else if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.leaderline2)
            {
                addBubbleLeaderLineStep2(e.x, e.y, false); // we don't select it for now
            }
            else if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.add)
            {
                // Places a bubble on the current page with the current number, which addBubble
                // then advances.
                addBubble(e.x, e.y, currentBubbleNumber, pdfCreator.Document.CurrentPageNumber, parent.bubbleFormat);
                return 0;
            }
            else if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.addSub)
            {
                addSubBubble(e.x, e.y);
                return 0;
            }
            else if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.insert)
            {
                insertBubble(e.x, e.y);
                return 0;
            }
            else if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.delete)
            {
                deleteBubble(e.x, e.y, false);              // we don't need the update now
            }
            else if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.cutPaste)
            {
                if (parent.lastActiveChild != null)
                {
                    pasteBubbles(parent.lastActiveChild.selectedBubbleList, e.x, e.y);
                    // A cut removes the source bubbles only after they have been pasted here;
                    // deleteBubbles then offers to renumber the source document.
                    parent.lastActiveChild.deleteBubbles(parent.lastActiveChild.selectedBubbleList);
                    parent.lastActiveChild = null;
                }
                parent.setBubbleActionState(AppForm.bubbleActionStateENUM.select);
                parent.toolStripTextBoxPrompt.Text = "";
            }
            else if (parent.bubbleActionState.state == AppForm.bubbleActionStateENUM.copyPaste)
            {
                if (parent.lastActiveChild != null)
                {
                    pasteBubbles(parent.lastActiveChild.selectedBubbleList, e.x, e.y);
                    parent.lastActiveChild = null;
                }
                parent.setBubbleActionState(AppForm.bubbleActionStateENUM.select);
                parent.toolStripTextBoxPrompt.Text = "";
            }
            else if (getBubbleCountAtLocation(e.x, e.y) > 0)
            {
                selectBubble(e.x, e.y, false);
            }
        }
        return 1;
    }

    /// <summary>
    /// Asks once whether to save a modified document. Yes saves through the parent and No discards;
    /// Cancel keeps the window open and clears bClosing so the next close asks again. The handler
    /// then calls Close itself, and the nested closing event finds bClosing set and does nothing.
    /// </summary>
    private void ChildForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (!bClosing)
        {
            bClosing = true;
            if ((pdfCreator != null) && (pdfCreator.Document.Modified))
            {
                var dr = MessageBox.Show(this, "Do you want to save your changes ?", "Save document", MessageBoxButtons.YesNoCancel);

                // keep the window open if required but only one message per close is allowed
                if (dr == DialogResult.Yes)
                {
                    parent.DoOperationSave();
                }
                else if (dr == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    bClosing = false;
                    return;
                }
            }
            this.Close();

        }
    }

    /// <summary>
    /// Sets the parent reference that almost every bubble operation relies on, so those operations
    /// are usable only after loading.
    /// </summary>
    private void ChildForm_Load(object sender, EventArgs e)
    {
        parent = MdiParent as AppForm;
    }

    /// <summary>
    /// Places the x and y pointer read-outs in a row at the top and the PDF control below them,
    /// anchored on all four sides so it grows and shrinks with the window.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChildForm));
      this.labelMouseX = new System.Windows.Forms.Label();
      this.labelMouseY = new System.Windows.Forms.Label();
      this.textBoxMouseX = new System.Windows.Forms.TextBox();
      this.textBoxMouseY = new System.Windows.Forms.TextBox();
      this.pdfCreator = new Amyuni.PDFCreator.PDFCreator();
      this.SuspendLayout();
      // 
      // labelMouseX
      // 
      this.labelMouseX.AutoSize = true;
      this.labelMouseX.Location = new System.Drawing.Point(6, 5);
      this.labelMouseX.Name = "labelMouseX";
      this.labelMouseX.Size = new System.Drawing.Size(12, 13);
      this.labelMouseX.TabIndex = 8;
      this.labelMouseX.Text = "x";
      // 
      // labelMouseY
      // 
      this.labelMouseY.AutoSize = true;
      this.labelMouseY.Location = new System.Drawing.Point(91, 4);
      this.labelMouseY.Name = "labelMouseY";
      this.labelMouseY.Size = new System.Drawing.Size(12, 13);
      this.labelMouseY.TabIndex = 9;
      this.labelMouseY.Text = "y";
      // 
      // textBoxMouseX
      // 
      this.textBoxMouseX.Location = new System.Drawing.Point(19, 1);
      this.textBoxMouseX.Name = "textBoxMouseX";
      this.textBoxMouseX.Size = new System.Drawing.Size(60, 20);
      this.textBoxMouseX.TabIndex = 10;
      // 
      // textBoxMouseY
      // 
      this.textBoxMouseY.Location = new System.Drawing.Point(104, 1);
      this.textBoxMouseY.Name = "textBoxMouseY";
      this.textBoxMouseY.Size = new System.Drawing.Size(60, 20);
      this.textBoxMouseY.TabIndex = 11;
      // 
      // pdfCreator
      // 
      this.pdfCreator.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.pdfCreator.Location = new System.Drawing.Point(9, 27);
      this.pdfCreator.MeasurementUnit = 0;
      this.pdfCreator.Name = "pdfCreator";
      this.pdfCreator.RulerBackColor = System.Drawing.Color.FromArgb(240, 240, 240);
      this.pdfCreator.ShowMargins = false;
      this.pdfCreator.Size = new System.Drawing.Size(802, 507);
      this.pdfCreator.TabIndex = 12;
      this.pdfCreator.TooltipText = "";
      // 
      // ChildForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(823, 546);
      this.Controls.Add(this.pdfCreator);
      this.Controls.Add(this.textBoxMouseY);
      this.Controls.Add(this.textBoxMouseX);
      this.Controls.Add(this.labelMouseY);
      this.Controls.Add(this.labelMouseX);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimizeBox = false;
      this.Name = "ChildForm";
      this.Text = " ";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChildForm_FormClosing);
      this.Load += new System.EventHandler(this.ChildForm_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
