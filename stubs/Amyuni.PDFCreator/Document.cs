// Stand-in for the document model of the commercial PDF Creator control, which can't be had here.
// It keeps pages of named objects with free-form attributes, a clipboard shared by every control
// in the process, and saves and opens documents in its own format (not PDF). See the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Amyuni.PDFCreator
{
    public enum IacObjectType
    {
        actObjectTypeUnknown = 0, actObjectTypeLine = 1, actObjectTypeFrame = 2, actObjectTypeRectangle = 2,
        actObjectTypeRoundedRectangle = 3, actObjectTypeEllipse = 4, actObjectTypeText = 5, actObjectTypeField = 6,
        actObjectTypeImage = 7, actObjectTypePolygon = 8, actObjectTypeFreehand = 9, actObjectTypeSection = 10,
        actObjectTypeTable = 11, acObjectTypeTable = 11, actObjectTypeExcel = 12, actObjectTypeWord = 13,
        actObjectTypeGraph = 14, actObjectTypeOLE = 15, actObjectTypeCheckbox = 16, actObjectTypeNote = 17,
        actObjectTypeHighlight = 18, actObjectTypeSelection = 19, actObjectTypeDocument = 20, actObjectTypePage = 21,
        actObjectTypeRow = 22, actObjectTypeCell = 23, actObjectTypeFont = 24, actObjectTypePageNumbers = 25,
        actObjectTypeDefault = 26, actObjectTypeExternal = 27, actObjectTypeSign = 28, actObjectTypeAnnotation = 29,
        actObjectTypeLayer = 30, actObjectTypeErrorLog = 31, actObjectTypeAttachment = 32, actObjectTypeBarcode = 33,
        actObjectTypeArrow = 36
    }

    public enum IacCommandTool
    {
        actXCommandToolPDFAutoSaveInhibit, actXCommandToolClipboardCopy, actXCommandToolClipboardCut,
        actXCommandToolClipboardPaste, actXCommandToolEditDeselectObjects
    }

    public enum IacBorderWidth { acBorderWidthNone, acBorderWidthSimple, acBorderWidthDouble, acBorderWidthTriple, acBorderWidthQuadruple }

    public enum IacAttributeType { }

    public class IacBookmark { }

    public class IacAttribute
    {
        internal IacObject owner;
        internal string name;
        internal object value = 0;
        internal Func<object> read;

        internal IacAttribute(IacObject owner, string name)
        {
            this.owner = owner;
            this.name = name;
        }

        /// <summary>
        /// Dynamic, so that the callers' casts to other types than the one set give the number.
        /// </summary>
        public dynamic Value
        {
            get { return read != null ? read() : value; }
            set
            {
                this.value = value;
                if (owner != null) owner.AttributeChanged(name);
            }
        }
    }

    public class IacObject
    {
        internal IacDocument doc;
        internal IacPage page;
        internal IacObjectType type;
        internal Dictionary<string, IacAttribute> attributes = new Dictionary<string, IacAttribute>();
        internal IacObject[,] cells;
        Rectangle coordinates;
        bool selected;

        public IacObject(IacDocument document) : this(document, IacObjectType.actObjectTypeUnknown, "")
        {
        }

        internal IacObject(IacDocument document, IacObjectType objectType, string objectName)
        {
            doc = document;
            type = objectType;
            Name = objectName;
            AttributeByName("ObjectType").value = objectType;
            if (objectType == IacObjectType.actObjectTypeFrame)
                AttributeByName("FrameType").value = 1;     // a rectangle frame
        }

        public string Name { get; set; }

        public Rectangle Coordinates
        {
            get { return coordinates; }
            set { coordinates = value; doc.Changed(true); }
        }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; doc.Changed(false); }
        }

        public int PageNumber
        {
            get { return page == null ? 0 : doc.pages.IndexOf(page) + 1; }
        }

        public IacAttribute AttributeByName(string attributeName)
        {
            IacAttribute a;
            if (!attributes.TryGetValue(attributeName, out a))
                attributes[attributeName] = a = new IacAttribute(this, attributeName);
            return a;
        }

        public IacAttribute Attribute(string attributeName)
        {
            return AttributeByName(attributeName);
        }

        /// <summary>
        /// attributeType is ignored here and an untyped attribute is made, whereas the library uses
        /// it to give the new attribute its type.
        /// </summary>
        public bool AddAttribute(string attributeName, IacAttributeType attributeType)
        {
            AttributeByName(attributeName);
            return true;
        }

        public void Delete(bool b)
        {
            if (page != null && page.objects.Remove(this))
            {
                page = null;
                doc.Changed(true);
            }
        }

        public void Activate()
        {
            doc.Changed(false);
        }

        /// <summary>
        /// The number an attribute holds, whatever its type; 0 when it holds none.
        /// </summary>
        internal float Number(string attributeName)
        {
            IacAttribute a;
            return attributes.TryGetValue(attributeName, out a) && a.value is IConvertible && !(a.value is string) ? Convert.ToSingle(a.value) : 0;
        }

        internal bool Locked
        {
            get { IacAttribute a; return attributes.TryGetValue("Locked", out a) && a.value is bool && (bool)a.value; }
        }

        /// <summary>
        /// A table's edges and size are attributes: they set its coordinates and its cells.
        /// </summary>
        internal void AttributeChanged(string attributeName)
        {
            if (attributeName == "Left" || attributeName == "Top" || attributeName == "Right" || attributeName == "Bottom")
                coordinates = Rectangle.FromLTRB((int)Number("Left"), (int)Number("Top"), (int)Number("Right"), (int)Number("Bottom"));
            if (attributeName == "Rows" || attributeName == "Columns")
            {
                cells = Grid(Math.Max(1, (int)Number("Rows")), Math.Max(1, (int)Number("Columns")), (r, c) => new IacObject(doc, IacObjectType.actObjectTypeCell, ""));
            }
            doc.Changed(attributeName != "Locked");
        }

        internal IacObject Clone(IacDocument target)
        {
            IacObject o = new IacObject(target, type, Name);
            o.coordinates = coordinates;
            foreach (IacAttribute a in attributes.Values)
                o.AttributeByName(a.name).value = a.value;
            if (cells != null)
                o.cells = Grid(cells.GetLength(0), cells.GetLength(1), (r, c) => cells[r, c].Clone(target));
            return o;
        }

        /// <summary>
        /// A table's cells, row by row.
        /// </summary>
        internal static IacObject[,] Grid(int rows, int cols, Func<int, int, IacObject> cell)
        {
            IacObject[,] grid = new IacObject[rows, cols];
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                    grid[r, c] = cell(r, c);
            return grid;
        }
    }

    public class IacPage
    {
        internal IacDocument doc;
        internal List<IacObject> objects = new List<IacObject>();

        internal IacPage(IacDocument document)
        {
            doc = document;
        }

        public IacObject CreateObject(IacObjectType type, string name)
        {
            IacObject o = new IacObject(doc, type, name);
            o.page = this;
            objects.Add(o);
            doc.Changed(true);
            return o;
        }

        /// <summary>
        /// "Objects" gives a new list of the page's objects, the last one on top, each time.
        /// </summary>
        public IacAttribute AttributeByName(string name)
        {
            IacAttribute a = new IacAttribute(null, name);
            a.read = () => new ArrayList(objects);
            return a;
        }

        public void Refresh()
        {
        }
    }

    public class IacDocument
    {
        const string Magic = "PDFCreator stand-in document 1";
        static readonly Regex CellName = new Regex(@"^(.*)\.Cells\[(\d+),(\d+)\]$");

        internal List<IacPage> pages = new List<IacPage>();
        internal Action changed;
        Dictionary<string, IacAttribute> attributes = new Dictionary<string, IacAttribute>();
        int currentPage = 1;
        bool autoRefresh = true;

        public IacDocument()
        {
            pages.Add(new IacPage(this));
        }

        public bool Modified { get; set; }

        public bool AutoRefresh
        {
            get { return autoRefresh; }
            set { autoRefresh = value; Changed(false); }
        }

        public int PageCount
        {
            get { return pages.Count; }
        }

        public int CurrentPageNumber
        {
            get { return currentPage; }
            set { currentPage = Math.Max(1, Math.Min(value, pages.Count)); Changed(false); }
        }

        public int PageNumber
        {
            get { return CurrentPageNumber; }
            set { CurrentPageNumber = value; }
        }

        public IacPage CurrentPage
        {
            get { return GetPage(currentPage); }
        }

        public IacPage GetPage(int pageNumber)
        {
            return pages[pageNumber - 1];
        }

        public IacAttribute AttributeByName(string name)
        {
            IacAttribute a;
            if (!attributes.TryGetValue(name, out a))
                attributes[name] = a = new IacAttribute(null, name);
            return a;
        }

        /// <summary>
        /// The first object of that name on any page; "table.Cells[r,c]" is cell r,c (from 0) of
        /// the table of that name.
        /// </summary>
        public IacObject ObjectByName(string name)
        {
            Match m = CellName.Match(name);
            if (m.Success)
            {
                int r = int.Parse(m.Groups[2].Value), c = int.Parse(m.Groups[3].Value);
                IacObject table = ObjectByName(m.Groups[1].Value);
                IacObject[,] cells = table == null ? null : table.cells;
                return cells != null && r < cells.GetLength(0) && c < cells.GetLength(1) ? cells[r, c] : null;
            }
            return pages.SelectMany(p => p.objects).FirstOrDefault(o => o.Name == name);
        }

        public void SelectAllObjects(bool select)
        {
            foreach (IacObject o in pages.SelectMany(p => p.objects))
                o.Selected = select;
        }

        public int GetSelectedObjectCount()
        {
            return pages.SelectMany(p => p.objects).Count(o => o.Selected);
        }

        internal void Changed(bool modified)
        {
            if (modified) Modified = true;
            if (autoRefresh && changed != null) changed();
        }

        /// <summary>
        /// Reads a document saved by Save; an empty stream gives one blank page, and any other file
        /// as many blank pages as it has PDF page objects, at least one.
        /// </summary>
        public bool OpenEx(Stream stream, string password)
        {
            // password is not used here, whereas the library uses it to open encrypted PDF files.
            MemoryStream data = new MemoryStream();
            if (stream.CanSeek) stream.Seek(0, SeekOrigin.Begin);
            stream.CopyTo(data);
            data.Position = 0;

            pages.Clear();
            BinaryReader reader = new BinaryReader(data, Encoding.UTF8);
            string magic = null;
            try { magic = reader.ReadString(); } catch (Exception) { }
            if (magic == Magic)
            {
                int pageCount = reader.ReadInt32();
                for (int p = 0; p < pageCount; p++)
                {
                    IacPage page = new IacPage(this);
                    pages.Add(page);
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        IacObject o = ReadObject(reader);
                        o.page = page;
                        page.objects.Add(o);
                    }
                }
            }
            else
            {
                string text = Encoding.ASCII.GetString(data.ToArray());
                int pageCount = Regex.Matches(text, @"/Type\s*/Page(?![a-zA-Z])").Count;
                for (int p = 0; p < Math.Max(1, pageCount); p++)
                    pages.Add(new IacPage(this));
            }
            currentPage = 1;
            Modified = false;
            Changed(false);
            return true;
        }

        /// <summary>
        /// Writes the whole document over the stream from its start, in the stand-in's own format.
        /// </summary>
        public bool Save(Stream stream, int flags)
        {
            // flags is ignored here, whereas the library reads it as save options.
            MemoryStream data = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(data, Encoding.UTF8);
            writer.Write(Magic);
            writer.Write(pages.Count);
            foreach (IacPage page in pages)
            {
                writer.Write(page.objects.Count);
                foreach (IacObject o in page.objects)
                    WriteObject(writer, o);
            }
            writer.Flush();

            stream.Seek(0, SeekOrigin.Begin);
            stream.SetLength(0);
            data.WriteTo(stream);
            stream.Flush();
            Modified = false;
            return true;
        }

        void WriteObject(BinaryWriter writer, IacObject o)
        {
            writer.Write(o.Name ?? "");
            writer.Write((int)o.type);
            Rectangle r = o.Coordinates;
            writer.Write(r.X); writer.Write(r.Y); writer.Write(r.Width); writer.Write(r.Height);
            List<IacAttribute> kept = o.attributes.Values.Where(a => a.name != "ObjectType" && (a.value is IConvertible || a.value is Color)).ToList();
            writer.Write(kept.Count);
            foreach (IacAttribute a in kept)
            {
                writer.Write(a.name);
                object v = a.value;
                if (v is Enum) v = Convert.ToInt32(v);
                if (v is Color) v = ((Color)v).ToArgb();
                TypeCode code = Convert.GetTypeCode(v);
                writer.Write((int)code);
                writer.Write(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.Write(o.cells == null ? 0 : o.cells.GetLength(0));
            writer.Write(o.cells == null ? 0 : o.cells.GetLength(1));
            if (o.cells != null)
                foreach (IacObject cell in o.cells)
                    WriteObject(writer, cell);
        }

        IacObject ReadObject(BinaryReader reader)
        {
            IacObject o = new IacObject(this, IacObjectType.actObjectTypeUnknown, reader.ReadString());
            o.type = (IacObjectType)reader.ReadInt32();
            o.AttributeByName("ObjectType").value = o.type;
            o.Coordinates = new Rectangle(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                TypeCode code = (TypeCode)reader.ReadInt32();
                o.AttributeByName(name).value = Convert.ChangeType(reader.ReadString(), code, System.Globalization.CultureInfo.InvariantCulture);
            }
            int rows = reader.ReadInt32(), cols = reader.ReadInt32();
            if (rows > 0)
                o.cells = IacObject.Grid(rows, cols, (r, c) => ReadObject(reader));
            return o;
        }
    }

    public class IacEventArgs : EventArgs
    {
        public IacObject acObject;
        public int x;
        public int y;
        public int value;
    }

    public class IacKeyboardEventArgs : EventArgs
    {
        public int key;
    }

    public class IacEventArgsEvaluateExpression : EventArgs { }

    public class IacEventArgsProcessingProgress : EventArgs { }
}
