/*
 * Holds every formatting setting for one bubble as public serializable fields with defaults: fill
 * and outline, size and shape, numbering, text, lead lines, toolbar visibility and the shape
 * dropper colors. The copy constructor and the static Copy carry all fields across by plain
 * assignment. Equals hands off to ==, which compares only a subset of them, so two formats can be
 * equal yet differ in fields that Copy still carries. != is kept as the exact field-by-field
 * inverse of ==.
 */
using System;

namespace BubbleExpert
{
    /// <summary>
    /// class used to store all the formatting for a bubble
    /// </summary>
    [Serializable]
    public class BubbleFormat
    {
        /// <summary>
        /// Members take the values 0 through 7 in the order listed, and GetHashCode casts shape to
        /// int, so reordering or inserting members changes each member's number and the hashes
        /// built from it.
        /// </summary>
        public enum shapesENUM
        {
            circle, ellipse, rectangle, roundedRect, pentagon, hexagon, triangle, none
        };

        /* FILL */
        // DON'T change a single line below, it changes the serialization order for this object
        public uint uFillColor = 0xFFFFFFFF;
        public uint uStrokeColor = 0xFF000000;
        public float fStrokeWidth = 1.0f;
        public float fShapeWidth = 240.0f;
        public float fShapeHeight = 240.0f;
        /// <summary>
        /// Has no initializer, so a new format starts with circle, the member whose value is 0.
        /// </summary>
        public shapesENUM shape;

        /* NUMBERING */
        public uint uStartNumber = 1;
        public char cStartLetter = 'c';
        public uint uNumberIncrement = 1;
        /// <summary>
        /// == compares this with string equality, which looks at the characters, so equal text held
        /// in two different string objects still counts as equal.
        /// </summary>
        public string sSubStartLetter = "";
        
        /* TEXT */
        public uint uFontColor = 0xFF000000;
        public string sFont = "Arial";
        public float fFontSize = 6.0f;
        public uint uWeight = 700;
        public bool bItalic = false;
        public bool bUnderline = false;

        /* Lead Lines */
        public uint uStrokeColorLL = 0xFF000000;
        public float fStrokeWidthLL = 1.0f;
        public float fArrowHeadWidthLL = 2.0f;

        /* Do change all future bubbles by same amount */
        public bool bChangeFuture = true;

        /* Toolbar visible on form when bubble made */
        public bool bToolbarMain = true;
        public bool bToolbarView = true;
        public bool bToolbarSelect = false;
        public bool bToolbarAlign = false;
        public bool bToolbarFont = false;
        public bool bToolbarDraw = false;

        /* Dropper stroke color for main body of shapes */
        public uint uStrokeColorShape = 0xFF000000;  
		public float fStrokeWidthShape = 1.0f;

		/* Fill color of main body of shapes */
		public uint uFillColorShape = 0xFFFFFFFF;

		/* Fill by bottom part only */
		public uint uFillStyleShape = 0;

        /* Custom Shape colors from dialog from previous run */
        public int[] customColors = null;

        /* Subbubbles */
        public bool bSubBubble = false;

        /// <summary>
        /// Leaves every field at its declared default; shape becomes circle and customColors stays
        /// null.
        /// </summary>
        public BubbleFormat()
        {
        }

        public BubbleFormat(BubbleFormat bfFrom)
        {
            // Fields first take their defaults, then Copy overwrites all of them from bfFrom; a
            // null bfFrom throws NullReferenceException on the first read.
            Copy(bfFrom, this);
        }

        /// <summary>
        /// Every field of bfFrom is written over bfTo.
        /// </summary>
        static public void Copy(BubbleFormat bfFrom, BubbleFormat bfTo)
        {
            bfTo.uFillColor             = bfFrom.uFillColor;
            bfTo.uStrokeColor           = bfFrom.uStrokeColor;
            bfTo.fStrokeWidth           = bfFrom.fStrokeWidth;
            bfTo.fShapeWidth            = bfFrom.fShapeWidth;
            bfTo.fShapeHeight           = bfFrom.fShapeHeight;
            bfTo.shape                  = bfFrom.shape;
            bfTo.uStartNumber           = bfFrom.uStartNumber;
            bfTo.cStartLetter           = bfFrom.cStartLetter;
            bfTo.uNumberIncrement       = bfFrom.uNumberIncrement;
            bfTo.sSubStartLetter        = bfFrom.sSubStartLetter;
            bfTo.uFontColor             = bfFrom.uFontColor;
            bfTo.sFont                  = bfFrom.sFont;
            bfTo.fFontSize              = bfFrom.fFontSize;
            bfTo.uWeight                = bfFrom.uWeight;
            bfTo.bItalic                = bfFrom.bItalic;
            bfTo.bUnderline             = bfFrom.bUnderline;
            bfTo.uStrokeColorLL         = bfFrom.uStrokeColorLL;
            bfTo.fStrokeWidthLL         = bfFrom.fStrokeWidthLL;
            bfTo.fArrowHeadWidthLL      = bfFrom.fArrowHeadWidthLL;
            bfTo.uStrokeColorShape      = bfFrom.uStrokeColorShape;
            bfTo.fStrokeWidthShape      = bfFrom.fStrokeWidthShape;
            bfTo.uFillColorShape        = bfFrom.uFillColorShape;
            bfTo.uFillStyleShape        = bfFrom.uFillStyleShape;
            bfTo.bSubBubble             = bfFrom.bSubBubble;
            bfTo.bToolbarMain           = bfFrom.bToolbarMain;
            bfTo.bToolbarView           = bfFrom.bToolbarView;
            bfTo.bToolbarSelect         = bfFrom.bToolbarSelect;
            bfTo.bToolbarAlign          = bfFrom.bToolbarAlign;
            bfTo.bToolbarFont           = bfFrom.bToolbarFont;
            bfTo.bToolbarDraw           = bfFrom.bToolbarDraw;
            bfTo.bChangeFuture          = bfFrom.bChangeFuture;
            // Only the array reference is copied, so both formats share one array afterward:
            // changing an element through one shows in the other, and == still finds them equal
            // because it compares the reference.
            bfTo.customColors           = bfFrom.customColors;
        }

        public override Boolean Equals(Object o)
        {
            // as yields null for any object that is not a BubbleFormat, so passing a string or
            // another type returns false instead of throwing.
            BubbleFormat bf2 = o as BubbleFormat;
            if (o == null || (object)bf2 == null)
                return (false);
            // this cannot be null inside an instance method, so == skips its null branch and
            // compares fields; Equals and == therefore give the same answer for any two formats.
            return (this == bf2);
        }

        /// <summary>
        /// The uint colors are cast to int without overflow checks, keeping their bits. With the
        /// defaults, 0xFFFFFFFF ^ 0xFF000000 gives 0x00FFFFFF, circle adds 0, and uStartNumber 1
        /// flips the low bit, giving 0x00FFFFFE.
        /// </summary>
        public override int GetHashCode()
        {
            // Built from fields that == compares, so formats that are equal hash alike.
            return (int)uFillColor ^ (int)uStrokeColor ^ (int)shape ^ (int)uStartNumber;
        }
        static public bool operator == (BubbleFormat bf1, BubbleFormat bf2)
        {
            // Floats are compared exactly, so 1.0f and a computed 0.99999f differ. customColors is
            // compared by reference, so two arrays with equal contents still differ unless they
            // are the same array. cStartLetter, uFillColorShape, uFillStyleShape, bSubBubble and
            // the toolbar flags are not compared. A null is equal only to another null.
            if ((object)bf1 == null || (object)bf2 == null)
                return ((object)bf1 == (object)bf2);
            // && stops at the first mismatch. A NaN in any compared float makes a format unequal
            // even to itself, since NaN == NaN is false.
            return (bf1.uFillColor == bf2.uFillColor &&
                    bf1.uStrokeColor == bf2.uStrokeColor &&
                    bf1.fStrokeWidth == bf2.fStrokeWidth &&
                    bf1.fShapeWidth == bf2.fShapeWidth &&
                    bf1.fShapeHeight == bf2.fShapeHeight &&
                    bf1.shape == bf2.shape &&
                    bf1.uStartNumber == bf2.uStartNumber &&
                    bf1.uNumberIncrement == bf2.uNumberIncrement &&
                    bf1.sSubStartLetter == bf2.sSubStartLetter &&
                    bf1.uFontColor == bf2.uFontColor &&
                    bf1.sFont == bf2.sFont &&
                    bf1.fFontSize == bf2.fFontSize &&
                    bf1.uWeight == bf2.uWeight &&
                    bf1.bItalic == bf2.bItalic &&
                    bf1.bUnderline == bf2.bUnderline &&
                    bf1.uStrokeColorLL == bf2.uStrokeColorLL &&
                    bf1.fStrokeWidthLL == bf2.fStrokeWidthLL &&
                    bf1.fArrowHeadWidthLL == bf2.fArrowHeadWidthLL &&
                    bf1.bChangeFuture == bf2.bChangeFuture &&
                    bf1.customColors == bf2.customColors &&
                    bf1.uStrokeColorShape == bf2.uStrokeColorShape &&
                    bf1.fStrokeWidthShape == bf2.fStrokeWidthShape);
        }
        /// <summary>
        /// Tests the same fields as == in the same order with each test inverted, so the result is
        /// always the negation of ==; a field added to one operator must be added to the other or
        /// they will disagree.
        /// </summary>
        static public bool operator != (BubbleFormat bf1, BubbleFormat bf2)
        {
            // The casts to object force a reference comparison; without them this check would call
            // the operator again and recurse without end. Two nulls give false and one null gives
            // true.
            if ((object)bf1 == null || (object)bf2 == null)
                return ((object)bf1 != (object)bf2);
            return (bf1.uFillColor != bf2.uFillColor ||
                    bf1.uStrokeColor != bf2.uStrokeColor ||
                    bf1.fStrokeWidth != bf2.fStrokeWidth ||
                    bf1.fShapeWidth != bf2.fShapeWidth ||
                    bf1.fShapeHeight != bf2.fShapeHeight ||
                    bf1.shape != bf2.shape ||
                    bf1.uStartNumber != bf2.uStartNumber ||
                    bf1.uNumberIncrement != bf2.uNumberIncrement ||
                    bf1.sSubStartLetter != bf2.sSubStartLetter ||
                    bf1.uFontColor != bf2.uFontColor ||
                    bf1.sFont != bf2.sFont ||
                    bf1.fFontSize != bf2.fFontSize ||
                    bf1.uWeight != bf2.uWeight ||
                    bf1.bItalic != bf2.bItalic ||
                    bf1.bUnderline != bf2.bUnderline ||
                    bf1.uStrokeColorLL != bf2.uStrokeColorLL ||
                    bf1.fStrokeWidthLL != bf2.fStrokeWidthLL ||
                    bf1.fArrowHeadWidthLL != bf2.fArrowHeadWidthLL||
                    bf1.bChangeFuture != bf2.bChangeFuture ||
                    bf1.customColors != bf2.customColors ||
                    bf1.uStrokeColorShape != bf2.uStrokeColorShape ||
                    bf1.fStrokeWidthShape != bf2.fStrokeWidthShape);
        }
    }
}
