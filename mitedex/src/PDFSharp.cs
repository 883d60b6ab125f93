/*
 * Builds disciplinary letters, forms and employee reports as PDF files with PdfSharpCore, writing
 * text from the top of A4 pages downward and saving each document to filepath. A builder first
 * calls Initialize to start a fresh document, sets pageHeader and pageFooter, draws the header
 * with addHeader, then stacks lines through small helpers that all end in addText. All layout
 * state is static and shared: remainingheight works as a downward cursor, tableft as the left
 * edge, and document, Page and gfx as the drawing target, so documents must be built one at a
 * time. addText estimates each block's height with calcUsed and opens a new page with its own
 * header once fewer than 75 units would remain. The builders that save do so through WriteFile,
 * which raises Saved once and then drops its subscribers; the two history reports save later, from
 * a DisciplinaryProcesses RequestComplete handler.
 */
using System;
using System.IO;
using System.Windows;
using PdfSharpCore;
using PdfSharpCore.Pdf;
using PdfSharpCore.Drawing;
using PdfSharpCore.Drawing.Layout;
using PdfSharpCore.Drawing.Layout.enums;
using System.Collections.Generic;
using System.Text;

namespace mitedex
{   
    /// <summary>
    /// Holds no instances and every member is static, so each helper reads and changes the same
    /// layout fields, and the order of calls decides where text lands on the page.
    /// </summary>
    public static class PDFSharp
    {
        //pdf page size
        static int paperwidth = 610;
        /// <summary>
        /// The starting values 610 and 850 only feed the field initializers below; Initialize
        /// overwrites both with the size of the A4 page it creates.
        /// </summary>
        static int paperheight = 850;
        //page margins
        static int tableft = 20;
        static int tabright = 20;
        /// <summary>
        /// topmargin is added to every Y worked out from remainingheight, so a full cursor maps to
        /// a Y this far below the top of the page.
        /// </summary>
        static int topmargin = 20;
        /// <summary>
        /// On A4 this makes availableheight 842 - 20 - 40 = 782 once Initialize has run.
        /// </summary>
        static int bottommargin = 40;
        //#### page available height calculation
        static int availableheight = paperheight - topmargin - bottommargin;
        /// <summary>
        /// On A4 this becomes 595 - 20 - 20 = 555 after Initialize; it is the rectangle width for
        /// every addText call and the end x of the header and history rules.
        /// </summary>
        static int availablewidth = paperwidth - tableft - tabright;
        //#### remaining pdf page height
        static int remainingheight = availableheight;
        static int remainintwidth = availablewidth;

        //font settings
        static XSolidBrush fontColor = XBrushes.Black;
        /// <summary>
        /// Font family name for every XFont built here; pageSetup or a direct assignment has to set
        /// it before any builder draws text.
        /// </summary>
        public static string fontS;
        //list of colors added 
        static List<XBrush> _Colors = null;
        //#### a new pdf document instance
        static PdfDocument document = null;
        //#### a new pdf graphics instance
        static XGraphics gfx = null;
        //#### a new pdf text alignment instance
        static XTextFormatter tf = null;
        //#### a new pdf page text area instance
        static XRect rect;
        //page number
        static int pagenumber = 1;

        //pdf page instance
        static PdfPage Page = null;
        //font instance
        static XFont FontG = null;


        //header area of each pdf page
        static PageHeader pageHeader = null;
        //footer area of each pdf page
        static Page_Footer pageFooter = null;
        //file path variable
        public static string filepath = "";
        //file path as first supplied to the pdf doc
        static string originalpath = "";
        //variable for repeated processing of pdf document
        static int retries = 0;

        /// <summary>
        /// Starts a new document and resets the per-document state: page count, page size,
        /// available area, cursor, graphics and the pie palette. It leaves tableft, pageHeader and
        /// pageFooter alone, so each builder sets the header and footer after this call.
        /// Session.CurrentUser and Session.CurrentSession must both be set, since the document
        /// properties read them.
        /// </summary>
        private static void Initialize()
        {
            document = new PdfDocument();

            // The first page is number 1; AddPage and the page break inside addText raise it.
            pagenumber = 1;
            //page instance
            //adding a new page to pdf
            Page = document.AddPage();

            // The size is set before width and height are read, so the measurements taken next are
            // those of A4.
            Page.Size = PageSize.A4;

            // The casts drop any fraction of the page size, so all layout arithmetic below stays
            // in whole units.
            paperwidth = (int)(Page.Width);
            paperheight = (int)(Page.Height);

            //available height of the pdf page
            availableheight = paperheight - topmargin - bottommargin;

            //available width of the pdf page
            availablewidth = paperwidth - tableft - tabright;

            // A full cursor puts the next Y at the top margin: 782 - 782 + 20 = 20.
            remainingheight = availableheight;
            remainintwidth = availablewidth;

            //document instance properties
            document.Info.Creator = "BELTARO DISCIPLINARY";
            // CurrentUser's FullName becomes the document author for every file built here.
            document.Info.Author = Session.CurrentUser.FullName;
            // DateTime.Parse reads LastActive in the current culture and throws FormatException
            // for text it cannot read as a date; .Date drops the time part.
            document.Info.CreationDate = DateTime.Parse(Session.CurrentSession.LastActive).Date;

            //gettinng the pdf page available available height before adding a new page
            remainingheight = availableheight;
            remainintwidth = availablewidth;

            //graphics instance 
            gfx = XGraphics.FromPdfPage(Page);

            // Palette for DrawPie, indexed by slice order and rebuilt on every Initialize. It
            // holds 27 brushes, so a pie with a 28th key indexes past the end and throws
            // ArgumentOutOfRangeException.
            _Colors = new List<XBrush>();
            _Colors.Add(XBrushes.Blue);
            _Colors.Add(XBrushes.Chartreuse);
            _Colors.Add(XBrushes.Coral);
            _Colors.Add(XBrushes.Crimson);
            _Colors.Add(XBrushes.Cyan);
            _Colors.Add(XBrushes.DarkGreen);
            _Colors.Add(XBrushes.DarkViolet);
            _Colors.Add(XBrushes.DeepPink);
            _Colors.Add(XBrushes.FloralWhite);
            _Colors.Add(XBrushes.Fuchsia);
            _Colors.Add(XBrushes.Gold);
            _Colors.Add(XBrushes.Green);
            _Colors.Add(XBrushes.IndianRed);
            _Colors.Add(XBrushes.Khaki);
            _Colors.Add(XBrushes.LemonChiffon);
            _Colors.Add(XBrushes.LightBlue);
            _Colors.Add(XBrushes.Lime);
            _Colors.Add(XBrushes.Magenta);
            _Colors.Add(XBrushes.MediumOrchid);
            _Colors.Add(XBrushes.MediumTurquoise);
            _Colors.Add(XBrushes.Orange);
            _Colors.Add(XBrushes.MistyRose);
            _Colors.Add(XBrushes.MintCream);
            _Colors.Add(XBrushes.PaleVioletRed);
            _Colors.Add(XBrushes.Peru);
            _Colors.Add(XBrushes.RosyBrown);
            _Colors.Add(XBrushes.Violet);
        }

        /// <summary>
        /// Saves the document to filepath, moving to a numbered name while the target is held open
        /// elsewhere, then notifies Saved subscribers once. originalpath keeps the first name so
        /// every retry is numbered from it, and filepath is left holding the name that was actually
        /// written.
        /// </summary>
        private static void WriteFile()
        {
            originalpath = filepath;
            // Loops until one Save succeeds; each pass after a lock tries the next numbered name.
            while (true)
            {
                try
                {
                    // An IOException while the file is open elsewhere moves on to a new name and
                    // tries again. Any other exception, including other IO errors, leaves the
                    // loop and reaches the caller.
                    document.Save(filepath);
                    // The one-second pause follows each successful save, so Saved and the return
                    // to the caller come at least a second after the file is written.
                    System.Threading.Thread.Sleep(1000);
                }
                catch (System.IO.IOException)
                {
                    // A file that does not exist, or one that can be opened exclusively, means the
                    // failure is not treated as a lock, so the exception is rethrown with retries
                    // reset for the next document.
                    if (!File.Exists(filepath) || !IsFileLocked(new FileInfo(filepath)))
                    {
                        retries = 0;
                        throw;
                    }
                    // retries counts the locked names tried so far and becomes the number in the
                    // next name.
                    retries++;
                    StringBuilder build = new StringBuilder();
                    // Inserts "(n)" before the last four characters of originalpath: with a .pdf
                    // extension report.pdf becomes report(1).pdf, then report(2).pdf on the next
                    // lock, never report(1)(2).pdf, because each name is rebuilt from
                    // originalpath.
                    for (int x = 0; x < originalpath.Length; x++)
                    {
                        if (originalpath.Length - 4 == x)
                        {
                            build.Append("(" + retries.ToString() + ")");
                        }
                        build.Append(originalpath[x]);
                    }
                    // filepath now holds the numbered name, and continue repeats the save with it.
                    filepath = build.ToString();
                    continue;
                }
                break;
            }
            // Handlers get a null sender and null arguments and run once; ClearListeners then
            // removes them, so a caller has to subscribe again for each document it wants to hear
            // about.
            if (Saved != null)
            {
                Saved(null, null);
                ClearListeners();
            }
            // Resetting to zero means the next document's first renamed copy is numbered 1 again.
            retries = 0;
        }
         
        //method to add a certain type of text to a pdf page
        static void addText(string Text, int FontSize, XParagraphAlignment TextJustify, XFontStyle BoldItalic, PdfPage page)
        {
            // Draws one block of text at the cursor and moves the cursor down by calcUsed's height
            // estimate. The rectangle is taken before calcUsed runs, so the text is drawn where
            // the cursor was and the subtraction only affects what comes after. A null Text draws
            // nothing and leaves the cursor where it is.
            if (Text != null)
            {
                int X = tableft;
                // Y turns the cursor into a page coordinate: with remainingheight 700 on A4, Y =
                // 782 - 700 + 20 = 102.
                int Y = availableheight - remainingheight + topmargin;

                // The rectangle runs from the cursor to the bottom of the text area, so
                // XTextFormatter can wrap the block downward into all the space left on the page.
                rect = new XRect(X, Y, availablewidth, remainingheight);

                // FontG is shared: calcUsed measures with it and DrawString below draws with it,
                // so it has to be set before calcUsed runs.
                FontG = new XFont(fontS, FontSize, BoldItalic);
                calcUsed(Text);

                // The check uses the height after this block has been counted, so a block that
                // would leave fewer than 75 units below it moves to a new page. Example:
                // remainingheight 100 and a block estimated at 30 leaves 70, which starts a new
                // page.
                if (remainingheight < 75)
                {
                    PdfPage newpage = new PdfPage();
                    // The new page is A4 like the first, so the shared availableheight and
                    // availablewidth still fit it.
                    newpage.Size = PageSize.A4;

                    //adding another page
                    pagenumber++;
                    // pagenumber is raised before addHeader so the footer that addHeader draws
                    // shows the new number.
                    document.AddPage(newpage);
                    //reasign page 
                    Page = newpage;
                    //gettinng the pdf page available available height before adding a new page
                    remainingheight = availableheight;

                    //resetting the position
                    Y = availableheight - remainingheight + topmargin;
                    rect = new XRect(X, Y, availablewidth, remainingheight);

                    // A fresh XGraphics is needed because gfx was bound to the previous page; the
                    // header, footer and this block all draw on the new page after this.
                    gfx = XGraphics.FromPdfPage(Page);

                    //adding header to page
                    addHeader(Page);
                    // addHeader moves the cursor below the header and restores tableft, so X and Y
                    // are read again; the earlier rectangle at the top of the page would overlap
                    // the header.
                    X = tableft;
                    Y = availableheight - remainingheight + topmargin;

                    rect = new XRect(X, Y, availablewidth, remainingheight);

                    // addHeader replaced FontG with its own fonts, so the block's font is rebuilt
                    // before measuring again. The block's height is now charged to the new page;
                    // what was subtracted on the old page was discarded by the reset above.
                    FontG = new XFont(fontS, FontSize, BoldItalic);
                    calcUsed(Text);
                }
                //formatting the pdf text area
                tf = new XTextFormatter(gfx);
                // A new formatter each time binds to the current gfx, which may have just changed
                // with the page break.
                tf.Alignment = TextJustify;
                // Top vertical alignment anchors the first line at the rectangle's top edge, which
                // is the cursor position.
                tf.DrawString(Text, FontG, fontColor, rect, new TextFormatAlignment { Horizontal = tf.Alignment, Vertical = XVerticalAlignment.Top });
            }
        }


        //method that determines used pdf page area
        static void calcUsed(string Text)
        {
            // Estimates a block's height by simulating word wrap: words split on single spaces are
            // measured with a trailing space and summed until the running width reaches the wrap
            // limit, which starts a new line at the current word's width. The number of lines
            // times a smoothed line height comes off remainingheight. Only width decides line
            // breaks in this estimate; line breaks already in the text add nothing.
            if (Text != null)
            {
                double width = 0;
                double height = 0;
                double count = 0;

                foreach (string s in Text.Split(' '))
                {
                    // Measuring each word with its trailing space gives the width it takes inside
                    // a line.
                    XSize measure = gfx.MeasureString(s + " ", FontG, XStringFormats.TopLeft);
                    width += measure.Width;
                    height += measure.Height;
                    // Each step halves the running sum, so height tends toward the measured line
                    // height: for words all 10 high it goes 5, 7.5, 8.75, and a one-word block
                    // counts half a line height.
                    height /= 2;
                    // The limit takes the margins off availablewidth again and 10 more: with
                    // tableft and tabright at 20 it is 555 - 20 - 20 - 10 = 505, and in the
                    // header's contact column, where tableft is 450, it is 555 - 450 - 20 - 10 =
                    // 75.
                    if (width >= (availablewidth - tableft - tabright-10))
                    {
                        // The word that crossed the limit opens the next line, so the new line's
                        // width starts with that word.
                        width = measure.Width;
                        count += 1;
                    }
                }
                // Counts the last, partly filled line, so an empty or single-space Text still
                // counts as one line.
                count += 1;
                // The product is truncated to int: 2 lines at a height of 9.6 take 19 units off
                // remainingheight.
                remainingheight -= (int)(count * height);
            }
        }

        //method that creates a space on one pdf page
        static void addLine(int size)
        {
            // A single centred space adds vertical space only. calcUsed splits it into two empty
            // words, so if a space measures m high the cursor drops by (int)(0.75 × m), and a
            // larger size gives a larger gap.
            addText(" ", size, XParagraphAlignment.Center, XFontStyle.Regular, Page);
        }

        /// <summary>
        /// Draws the footer row in 10-point text: pageFooter.footer on the left, the page number in
        /// the centre and a fixed label on the right, all in one rectangle. It is called from
        /// addHeader, so each page that gets a header also gets a footer. It replaces FontG but
        /// does not move the cursor.
        /// </summary>
        static void addFooter()
        {
            int X = tableft;
            // Y is fixed at availableheight (782 on A4) rather than taken from the cursor, so the
            // footer sits at the same height on every page; remainingheight only sets the
            // rectangle's height.
            int Y = availableheight;

            rect = new XRect(X, Y, availablewidth, remainingheight);

            FontG = new XFont(fontS, 10, XFontStyle.Regular);
            tf = new XTextFormatter(gfx);
            // Left align
            tf.Alignment = XParagraphAlignment.Left;
            tf.DrawString(pageFooter.footer, FontG, fontColor, rect, new TextFormatAlignment { Horizontal = tf.Alignment, Vertical = XVerticalAlignment.Top });

            // Center align
            tf.Alignment = XParagraphAlignment.Center;
            tf.DrawString("Page " + pagenumber, FontG, fontColor, rect, new TextFormatAlignment { Horizontal = tf.Alignment, Vertical = XVerticalAlignment.Top });

            // Right align
            tf.Alignment = XParagraphAlignment.Right;
            // The trailing spaces keep the right-aligned label away from the rectangle's right
            // edge.
            tf.DrawString("BELTARO DISCIPLINARY          ", FontG, fontColor, rect, new TextFormatAlignment { Horizontal = tf.Alignment, Vertical = XVerticalAlignment.Top });
        }

        /// <summary>
        /// Heading block: a blank line, the heading centred in bold 16 point, then another blank
        /// line.
        /// </summary>
        static void addHeading(string Heading)
        {
            addLine(16);
            addText(Heading, 16, XParagraphAlignment.Center, XFontStyle.Bold, Page);
            addLine(16);
        }

        /// <summary>
        /// Two-line variant: two blank lines before, the subheading in 8-point regular under the
        /// heading, and two blank lines after, so it takes more height than the single-argument
        /// form.
        /// </summary>
        static void addHeading(string Heading, string subHeading)
        {
            addLine(16);
            addLine(16);

            addText(Heading, 16, XParagraphAlignment.Center, XFontStyle.Bold, Page);
            addLine(16);
            addText(subHeading, 8, XParagraphAlignment.Center, XFontStyle.Regular, Page);
            addLine(16);
            addLine(16);
        }

        /// <summary>
        /// Right-aligned in 8 point, with trailing spaces padding it off the right edge; no blank
        /// line follows, so the next item starts directly below it.
        /// </summary>
        static void addreferenceNumber(string RefNr)
        {
            addText(RefNr+"          ", 8, XParagraphAlignment.Right, XFontStyle.Regular, Page);
        }
         
        //method that renders a pdf page header
        static void addHeader(PdfPage page)
        {
            //Company Name
            addText(pageHeader.companyName, 16, XParagraphAlignment.Center, XFontStyle.Bold, page);
            // Header layout after the centred company name. The cursor just below the name is
            // saved in X, and three columns are written from it by moving tableft and resetting
            // remainingheight to X before each column. Afterwards the cursor is set 10 below the
            // logo's bottom and the footer is drawn, so the column heights do not decide where the
            // body starts. tableft is saved in X2 and restored before returning.
            remainingheight -= 5;
            // X holds the cursor just under the company name; each column below restarts from it.
            int X = remainingheight;

            // The 50 × 50 logo is drawn straight on gfx at the cursor's page position and does not
            // move remainingheight.
            if (pageHeader.companyLogo != null)
            {
                //company logo
                gfx.DrawImage(pageHeader.companyLogo, tableft, availableheight - remainingheight + topmargin, 50, 50);
            }
   
            // X1 is the cursor 50 further down, at the logo's bottom edge. Example: with
            // remainingheight 750 the logo spans Y 52 to 102, and X1 = 700 maps to Y 102.
            int X1 = remainingheight - 50;
            int X2 = tableft;

            // Moves the address column 55 right of the left edge (20 + 55 = 75), clearing the
            // 50-wide logo. Only the left edge moves; the rectangle width stays availablewidth, so
            // left alignment is what keeps these lines starting at the column edge.
            tableft += 55;

            if (pageHeader.complex != null)
            {
                addText(pageHeader.complex, 8, XParagraphAlignment.Left, XFontStyle.Regular, page);
                // The small extra subtractions after each address line add gaps of one to five
                // units beyond calcUsed's estimate.
                remainingheight -= 1;
            }


            if (pageHeader.street != null)
            {
                addText(pageHeader.street, 8, XParagraphAlignment.Left, XFontStyle.Regular, page);
                remainingheight -= 3;
            }

            if (pageHeader.city != null)
            {
                addText(pageHeader.city, 8, XParagraphAlignment.Left, XFontStyle.Regular, page);
                remainingheight -= 4;
            }

            if (pageHeader.suburb != null)
            {
                addText(pageHeader.suburb, 8, XParagraphAlignment.Left, XFontStyle.Regular, page);
                remainingheight -= 4;
            }


            if (pageHeader.postalCode != null)
            {
                addText(pageHeader.postalCode, 8, XParagraphAlignment.Left, XFontStyle.Regular, page);
                remainingheight -= 5;
            }

            // Back to the row under the company name for the second column, with the left edge
            // restored so centred lines centre across the full text width.
            remainingheight = X;

            tableft = X2;

            if (pageHeader.registerNr != null)
            {
                addText(pageHeader.registerNr, 8, XParagraphAlignment.Center, XFontStyle.Regular, page);
                remainingheight -= 6;
            }
            if (pageHeader.payeNr != null)
            {
                addText(pageHeader.payeNr, 8, XParagraphAlignment.Center, XFontStyle.Regular, page);
            }

            // Back to the same row again for the third column, whose lines start at x 450.
            remainingheight = X;

            tableft = 450;
            if (pageHeader.cellNr != null)
            {
                addText(pageHeader.cellNr, 8, XParagraphAlignment.Left, XFontStyle.Regular, page);
                remainingheight -= 5;
            }

            if (pageHeader.telNr != null)
            {
                addText(pageHeader.telNr, 8, XParagraphAlignment.Left, XFontStyle.Regular, page);
                remainingheight -= 6;
            }

            if (pageHeader.faxNr != null)
            {
                addText(pageHeader.faxNr, 8, XParagraphAlignment.Left, XFontStyle.Regular, page);
                remainingheight -= 4;
            }

            if (pageHeader.email != null)
            {
                addText(pageHeader.email, 8, XParagraphAlignment.Left, XFontStyle.Regular, page);

            }

            // A solid, flat-capped black rule one unit wide, drawn under the header.
            XPen textp = new XPen(XColors.Black, 1);
            textp.DashStyle = XDashStyle.Solid;
            textp.LineCap = XLineCap.Flat;

            // The rule sits at a fixed page Y of 90 rather than at the cursor, and runs from the
            // original left edge to x = availablewidth.
            int height = 90;
            gfx.DrawLine(textp, X2, height, availablewidth, height);

            // These calls still run with tableft at 450; each adds an empty line plus two blank
            // 16-point lines, and the cursor they move is overwritten just below.
            addLine("");
            addLine("");
            // The body starts 10 below the logo's bottom whether or not a logo was drawn: with X1
            // = 700 from the example it is 690, which is Y 112.
            remainingheight = X1 - 10;
            tableft = X2;
            // The footer draws from the restored left edge on the current gfx; the caller must
            // already have set pageFooter.
            addFooter();
        }

        /// <summary>
        /// Writes "Heading: Detail" as one 8-point line, then two blank 16-point lines. A null
        /// Detail concatenates as empty, which gives "Heading: ", so this line is always drawn.
        /// </summary>
        static void addDetail(string Heading, string Detail)
        {
            addText(Heading + ": " + Detail, 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
            addLine(16);
        }

        /// <summary>
        /// Compact variant with a single 8-point blank line after it, used for the stacked fields
        /// in the reports.
        /// </summary>
        static void addDetailSmall(string Heading, string Detail)
        {
            addText(Heading + ": " + Detail, 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(8);
        }

        /// <summary>
        /// Body paragraph in 8-point left-aligned text, followed by two blank 16-point lines. A
        /// null Text draws nothing, but the two blank lines are still added.
        /// </summary>
        static void addLine(string Text)
        {
            addText(Text, 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
            addLine(16);
        }

        /// <summary>
        /// Same as addLine(string) with a chosen style; the termination letters use it for their
        /// bold sentences.
        /// </summary>
        static void addLine(string Text, XFontStyle style)
        {
            addText(Text, 8, XParagraphAlignment.Left, style, Page);
            addLine(16);
            addLine(16);
        }

        /// <summary>
        /// Signature line: the label and a long underline on one 8-point line, then one blank line.
        /// </summary>
        static void addSignature(string Person)
        {
            addText(Person + "'s Signature:_______________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
        }

        /// <summary>
        /// The subReason goes in brackets and italics directly under the signature line, with no
        /// gap between them.
        /// </summary>
        static void addSignature(string Person, string subReason)
        {
            addText(Person + "'s Signature (if applicable):_______________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addText("(" + subReason + ")", 8, XParagraphAlignment.Left, XFontStyle.Italic, Page);
            addLine(16);
        }

        /// <summary>
        /// Label followed by a long underline for a handwritten entry.
        /// </summary>
        static void addWriteName(string Word)
        {
            addText(Word + ":_______________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
        }

        /// <summary>
        /// The underline comes first and the printed name goes below it.
        /// </summary>
        static void addName(string Name)
        {
            addText("_______________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
            addText(Name, 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
        }

        /// <summary>
        /// Label above an underline, the reverse of addName's order.
        /// </summary>
        static void addUnderDate(string Date)
        {
            addText(Date, 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addText("__________________________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
        }

        /// <summary>
        /// Two labelled blanks on one line, separated by two spaces.
        /// </summary>
        static void addWriteName(string word1, string word2)
        {
            addText(word1 + ":_______________________________  " + word2 + ":_______________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
        }

        /// <summary>
        /// Sets the family used by every XFont built after this call, so call it before any
        /// builder.
        /// </summary>
        static void pageSetup(string fontName)
        {
            fontS = fontName;
        }

        /// <summary>
        /// Maps 1 to 12 to English month names; any other value returns an empty string.
        /// </summary>
        static string MonthName(int Month)
        {
            string MonthName = "";

            switch(Month)
            {
                case 1: MonthName = "January"; break;
                case 2: MonthName = "February"; break;
                case 3: MonthName = "March"; break;
                case 4: MonthName = "April"; break;
                case 5: MonthName = "May"; break;
                case 6: MonthName = "June"; break;
                case 7: MonthName = "July"; break;
                case 8: MonthName = "August"; break;
                case 9: MonthName = "September"; break;
                case 10: MonthName = "October"; break;
                case 11: MonthName = "November"; break;
                case 12: MonthName = "December"; break;
            }
            return MonthName;
        }

        /// <summary>
        /// Appends an ordinal suffix: 1, 21 and 31 get st; 2 and 22 get nd; 3 and 23 get rd; 4 to
        /// 20 (11, 12 and 13 included) and 24 to 30 get th. Values outside 1 to 31 get no suffix,
        /// so 32 stays "32".
        /// </summary>
        static string DayNumber(int Day)
        {
            StringBuilder Number = new StringBuilder();
            Number.Append(Day);
            
            switch (Day)
            {
                case 1:
                case 21: 
                case 31: Number.Append("st"); break;
                case 2:
                case 22: Number.Append("nd"); break;
                case 3:
                case 23: Number.Append("rd"); break;
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30: Number.Append("th"); break;
            }
            return Number.ToString();
        }

        /// <summary>
        /// Page break used by the report loops: raises pagenumber, resets the cursor to the top,
        /// rebinds gfx and draws the header and footer. Unlike the break inside addText it carries
        /// no pending block, so callers check remainingheight before they write an entry.
        /// </summary>
        static void AddPage()
        {
            PdfPage page = new PdfPage();

            //adding another page
            pagenumber++;
            document.AddPage(page);
            //reasign page 
            Page = page;
            //gettinng the pdf page available available height before adding a new page
            remainingheight = availableheight;

            gfx = XGraphics.FromPdfPage(Page);

            //adding header to page
            addHeader(Page);
        }

        /// <summary>
        /// Writes a heading, then draws a pie at the left edge level with the cursor and a legend
        /// to its right. Each value is a percentage turned into a sweep angle and filled with the
        /// next palette colour, slices following one another from 0 degrees. The pie and legend are
        /// drawn straight on gfx and do not move remainingheight.
        /// </summary>
        static void DrawPie(Dictionary<string, double> Values, SizePie size, string Heading)
        {
            addHeading(Heading);
            addLine(16);

            int i = 0;
            List<double> Angles = new List<double>();
            XRect PieArea;
            int PieSize = 0;
            switch (size)
            {
                // Sizes are fractions of the width between margins: on A4 that is 595 - 40 = 555,
                // so small is (int)(555 × 0.25) = 138, medium 277 and large 555.
                case SizePie.small: PieSize = (paperwidth - (tableft + tabright));
                    PieSize = (int)(PieSize * 0.25); break;
                case SizePie.medium: PieSize = (paperwidth - (tableft + tabright));
                    PieSize = (int)(PieSize * 0.5); break;
                case SizePie.large: PieSize = (paperwidth - (tableft + tabright)); break;
            }

            //Display rectangles
            int PieX = (tableft * 3) + PieSize + (10 / 2);
            int PieLegendSquare = (int)10;

            // Legend squares start at three left margins plus the pie width plus 5 (20 × 3 + 138 +
            // 5 = 203 for a small pie), and the text starts after the 10-unit square and half a
            // margin: 203 + 10 + 10 = 223.
            int PieLegendX = PieX + PieLegendSquare + (tableft / 2);
            // Each legend row moves down by the square plus 1.5 squares: 10 + 15 = 25.
            int PieLedendPadding = (int)(PieLegendSquare * 1.5);
            // The first legend row starts level with the pie's top edge.
            int PieLegendSquareY = availableheight - remainingheight + topmargin;
            int PieLegendTextPaddingY = 8;

            FontG = new XFont(fontS, 8, XFontStyle.Regular);
            PieArea = new XRect(tableft, (availableheight - remainingheight + topmargin), PieSize, PieSize);
            foreach (string s in Values.Keys)
            {
                gfx.DrawRectangle(_Colors[i], PieX, PieLegendSquareY, PieLegendSquare, PieLegendSquare);

                i++;

                // Values are percentages: 25 gives 360 × 0.25 = 90 degrees, and values summing to
                // less than 100 leave part of the circle unfilled.
                double angle = 360 * (Values[s] / 100);
                Angles.Add(angle);

                // DrawString's y is the text baseline, so 8 below the square's top sets the
                // 8-point label roughly level with its square.
                gfx.DrawString(Values[s] + "%: " + s, FontG, XBrushes.Black, PieLegendX, PieLegendSquareY + PieLegendTextPaddingY);
                PieLegendSquareY += PieLegendSquare + PieLedendPadding;
            }


            double current = 0;
            // Angles was filled in the same key order as the legend, so slice x has the same
            // colour as legend row x.
            for (int x = 0; x < i; x++)
            {
                gfx.DrawPie(_Colors[x], PieArea, current, Angles[x]);
                current += Angles[x];
            }
        }

        #region PDF Creation
        /// <summary>
        /// Raised by WriteFile after a successful save; the subscriber list is cleared right
        /// afterwards, so each subscription hears about one save.
        /// </summary>
        public static event EventHandler Saved;

        /// <summary>
        /// Builds one warning form chosen by PenaltyLevel: 1 verbal warning, 2 written warning, 3
        /// final written warning, 4 notice of investigation. Nothing happens when filepath is
        /// empty. A level outside 1 to 4 matches no case, and the first page is still saved with
        /// nothing drawn on it.
        /// </summary>
        public static void CreatePDFWarning(Contravention Contravention, Employer Employer, string ImagePath, EmployerAddress Address, EmployerContact Contact, Department Department, Position Position, Employee Employee)
        {
            if (filepath != "")
            {
                Initialize();
                //setting the page header information
                pageHeader = new PageHeader();
                pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
                // The ID is shown in hexadecimal: 255 prints as "FF" and 4096 as "1000".
                string refNr = "Reference Number: " + string.Format("{0:X}", Contravention.ContraventionID);

                switch (Contravention.PenaltyLevel)
                {
                    case 1:
                        // pageFooter has to be set before addHeader, because addHeader ends by
                        // drawing the footer from it.
                        pageFooter = new Page_Footer("Reprimand - Annexure A");
                        addHeader(Page);

                        addreferenceNumber(refNr);
                        addHeading("VERBAL WARNING / REPRIMAND FORM", "(To be kept in Employee's File)");
                        addDetail("Manager", Session.CurrentUser.FullName);
                        addDetail("Date", Contravention.ContraventionDate);
                        addDetail("Department", Department.DepartmentName);
                        addLine("I have today Reprimanded, and issued a Verbal Warning to: ");
                        addDetail("Name of Employee", Employee.FullName);
                        addDetail("Employee Number", Employee.EmployeeNumber);
                        addDetail("Employee ID Number", Employee.IDNumber);
                        addDetail("Reason", ContraventionWizard.Offences[(ulong)Contravention.OffenceID].Description);
                        addLine("Details: ");
                        // DetailStrings holds the form's free-text answers by position: here 0 is
                        // the details and 1 the recommended action; the written forms also read
                        // index 2 as other comments.
                        addLine(Contravention.DetailStrings[0]);
                        addLine("I recommend that the following Disciplinary Action be taken: ");
                        addLine(Contravention.DetailStrings[1]);
                        addSignature("Employee");
                        addSignature("Manager");
                        addSignature("Employee Representative", "This verbal warning is valid for a period of three (3) months.");
                        break;
                    case 2:
                        //warnings going into AnnexureB
                        pageFooter = new Page_Footer("Written Warning", "Warnings - Annexure B");
                        addHeader(Page);

                        addreferenceNumber(refNr);
                        addHeading("WRITTEN WARNING FORM", "(To be kept in Employee's File)");
                        addDetail("Name of Employee", Employee.FullName);
                        addDetail("Employee Number", Employee.EmployeeNumber);
                        addDetail("Employee ID Number", Employee.IDNumber);
                        addDetail("Position of Employee", Position.PositionName);
                        addDetail("Department", Department.DepartmentName);
                        addDetail("Date", Contravention.ContraventionDate);
                        addLine("Details of offence/ unacceptable behaviour or performance: ");
                        addLine(ContraventionWizard.Offences[(ulong)Contravention.OffenceID].Description);
                        addLine("Recommended Disciplinary Action to rectify behaviour or performance: ");
                        addLine(Contravention.DetailStrings[0]);
                        addLine("Possible action/Consequences if such offence/behaviour re-occurs or no improvement is shown: ");
                        addLine(Contravention.DetailStrings[1]);
                        addDetail("Other comments", Contravention.DetailStrings[2]);
                        addSignature("Employee");
                        addSignature("Manager");
                        addSignature("Employee Representative", "This written is valid for a period of six (6) months.");
                        break;
                    case 3:
                        pageFooter = new Page_Footer("Final Written Warning", "Warnings - Annexure B");
                        addHeader(Page);

                        addreferenceNumber(refNr);
                        addHeading("FINAL WRITTEN WARNING FORM", "(To be kept in Employee's File)");
                        addDetail("Name of Employee", Employee.FullName);
                        addDetail("Employee Number", Employee.EmployeeNumber);
                        addDetail("Employee ID Number", Employee.IDNumber);
                        addDetail("Position of Employee", Position.PositionName);
                        addDetail("Department", Department.DepartmentName);
                        addDetail("Date", Contravention.ContraventionDate);
                        addLine("Details of offence/ unacceptable behaviour or performance: ");
                        addLine(ContraventionWizard.Offences[(ulong)Contravention.OffenceID].Description);
                        addLine("Recommended Disciplinary Action to rectify behaviour or performance: ");
                        // In the final warning each DetailStrings entry is read only when Details
                        // is not empty; with empty Details the prompts are printed with nothing
                        // under them.
                        if (Contravention.Details != "")
                        {
                            addLine(Contravention.DetailStrings[0]);
                        }
                        addLine("Possible action/Consequences if such offence/behaviour re-occurs or no improvement is shown: ");
                        if (Contravention.Details != "")
                        {
                            addLine(Contravention.DetailStrings[1]);
                        }
                        if (Contravention.Details != "")
                        {
                            addDetail("Other comments", Contravention.DetailStrings[2]);
                        }
                        addSignature("Employee");
                        addSignature("Manager");
                        addSignature("Employee Representative", "This final written is valid for a period of twelve (12) months.");
                        break;
                    case 4:
                        pageFooter = new Page_Footer("Disciplinary Enquiry Investigation", "Notification - Annexure C");
                        addHeader(Page);

                        addreferenceNumber(refNr);
                        addHeading("DISCIPLINARY ENQUIRY INVESTIGATION FORM");
                        addDetail("To", Employee.FullName);
                        addDetail("From", Session.CurrentUser.FullName);
                        addLine("Re: NOTIFICATION OF DISCIPLINARY ENQUIRY INVESTIGATION");
                        // addDetail joins label and value with ": ", so this sentence ends "took
                        // place on: " followed by the date.
                        addDetail("The Company is presently conducting an investigation into an incident that took place on", Contravention.ContraventionDate);
                        addDetail("About", Contravention.DetailStrings[0]);
                        addDetail("Regarding", Contravention.DetailStrings[1]);
                        addLine("The conclusion of this investigation may result in a Disciplinary Enquiry being convened.  Should this be the case, you shall be notified of the allegation against you, as well as the venue, date and time the enquiry will be held.");

                        // These lines leave blanks for the handwritten names and dates of the
                        // recipient and two witnesses.
                        addWriteName("Received by", "Date");
                        addWriteName("Witness(1)", "Date");
                        addWriteName("Witness(2)", "Date");
                        addWriteName("Date");
                        break;
                }
                //make sure the directory exists
                if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                // The folder is created first so Save has somewhere to write; WriteFile may still
                // switch filepath to a numbered name.
                WriteFile();

            }
        }

        /// <summary>
        /// Tries to open the file for read and write with no sharing, and treats any IOException
        /// from that attempt as locked. Other exceptions from Open, such as
        /// UnauthorizedAccessException, are not IOExceptions; they leave through WriteFile's catch
        /// block to the caller.
        /// </summary>
        private static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                // The finally closes the stream when the open succeeded, so the probe does not
                // keep the file held.
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Overload that needs the earlier enquiry: builds either the postponement letter or the
        /// letter to an employee who refused to attend, chosen by EnquiryType. Nothing happens when
        /// filepath is empty; other EnquiryType values match no case, and the first page is saved
        /// with nothing drawn on it.
        /// </summary>
        public static void CreatePDFEnquiry(Enquiry Enquiry, Enquiry PreviousEnquiry, Employer Employer, Employee Employee, string ImagePath, EmployerAddress Address, EmployerContact Contact, Department Department, Position Position, DateTime NotificationDat)
        {
            if (filepath != "")
            {
                Initialize();
                pageHeader = new PageHeader();
                StringBuilder PE1 = new StringBuilder();
                StringBuilder PE2 = new StringBuilder();

                pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
                string refNr = "Reference Number: " + string.Format("{0:X}", Enquiry.EnquiryID);

                switch ((EnquiryType)Enquiry.EnquiryType)
                {
                    case EnquiryType.Postponed:
                        pageFooter = new Page_Footer("Postponing the", "Disciplinary Enquiry - Annexure F");
                        addHeader(Page);

                        addreferenceNumber(refNr);
                        // DateTime.Parse throws FormatException for text it cannot read as a date
                        // in the current culture. PlannedDate comes from this enquiry and
                        // PostponedDate from the earlier one.
                        DateTime PlannedDate = DateTime.Parse(Enquiry.EnquiryDate);
                        DateTime PostponedDate = DateTime.Parse(PreviousEnquiry.EnquiryDate);
                        addHeading("LETTER TO EMPLOYEE IF DISCIPLINARY ENQUIRY IS TO BE POSTPONED");
                        addDetail("Date", Enquiry.EnquiryDate);
                        addDetail("Name of Employee", Employee.FullName);
                        addDetail("Department", Department.DepartmentName);
                        addDetail("Dear", Employee.Names);
                        PE1 = new StringBuilder();
                        // Dates are spelled out with DayNumber and MonthName: day 2 of month 3
                        // reads "2nd day of March", followed by the year.
                        PE1.Append("You were informed that a Disciplinary Enquiry would be conducted on the " + DayNumber(PostponedDate.Day) + " day of " + MonthName(PostponedDate.Month) + " " + PostponedDate.Year + " into allegations against you.  ");
                        PE1.Append("You were also notified of your right to be represented by a representative of your choice from within your operating unit, ");
                        PE1.Append("as well as other rights to which you are entitled.  ");
                        PE1.Append("This enquiry would give you the opportunity to answer to the said allegations, ");
                        PE1.Append("as well as to present evidence or witnesses you may have.");
                        PE2 = new StringBuilder();
                        PE2.Append("The Disciplinary Enquiry is re-scheduled for " + Enquiry.EnquiryTime + " on the " + DayNumber(PlannedDate.Day) + " of " + MonthName(PlannedDate.Month) + " " + PlannedDate.Year + " at " + Enquiry.Place + " to give you every reasonable opportunity to attend.  ");
                        PE2.Append("Attached is a copy of the Charge Sheet, stipulating the allegations against you.  Should you not attend the re-scheduled ");
                        PE2.Append("Disciplinary Enquiry without acceptable reasons, then the company with no other choice but to accept that you do not wish ");
                        PE2.Append("to take advantage of your rights to hear and respond to the allegations against you.  In that case, the Disciplinary Enquiry ");
                        PE2.Append("may be conducted in your absence and a decision will be taken based on the facts available at that time.  ");
                        PE2.Append("We therefore urge you to attend the Disciplinary Enquiry and not waive your rights.");

                        // Each paragraph is built up in a StringBuilder and written as a single
                        // addLine block, so calcUsed estimates the wrapped height of the whole
                        // paragraph at once.
                        addLine(PE1.ToString());
                        addLine(PE2.ToString());
                        addLine("Yours Faithfully");
                        addName("CHAIRMAN OF ENQUIRY");
                        break;
                    case EnquiryType.RefusedToAttend:
                        pageFooter = new Page_Footer("Employee refusing to attend", "Disciplinary Enquiry - Annexure E");
                        addHeader(Page);

                        addreferenceNumber(refNr);
                        addHeading("LETTER TO EMPLOYEE REFUSING TO ATTEND DISCIPLINARY ENQUIRY");
                        addDetail("Date", Enquiry.EnquiryDate);
                        addDetail("Name of Employee", Employee.FullName);
                        addDetail("Department", Department.DepartmentName);
                        addDetail("Dear", Employee.Names);

                        // Three dates from two enquiries: the new date from this enquiry, and the
                        // earlier enquiry date and the notice date (OffenceDate) from
                        // PreviousEnquiry.
                        DateTime plannedDate = DateTime.Parse(Enquiry.EnquiryDate);
                        DateTime postponedDate = DateTime.Parse(PreviousEnquiry.EnquiryDate);
                        DateTime offenceDate = DateTime.Parse(PreviousEnquiry.OffenceDate);
                        PE1 = new StringBuilder();
                        PE1.Append("On the " + DayNumber(offenceDate.Day) + " day of " + MonthName(offenceDate.Month) + " " + offenceDate.Year + ", you were given written notice that a Disciplinary Enquiry would be conducted ");
                        PE1.Append("on the " + DayNumber(postponedDate.Day) + " day of " + MonthName(postponedDate.Month) + " " + postponedDate.Year + " at " + Enquiry.PreviousEnquiryPlace + " into allegations against you.  ");
                        PE1.Append("As you failed to attend this enquiry, I would like to inform you of the following:");
                        addLine(PE1.ToString());

                        PE1 = new StringBuilder();
                        // This sentence prints the earlier enquiry's time and date text as stored,
                        // not spelled out like the other dates.
                        PE1.Append("The Disciplinary Enquiry scheduled for " + PreviousEnquiry.EnquiryTime + " on " + PreviousEnquiry.EnquiryDate + " and has been postponed to give you every reasonable opportunity to ");
                        PE1.Append("consider your position and prepare fot the action against you.");
                        addLine(PE1.ToString());

                        PE1 = new StringBuilder();
                        PE1.Append("The Disciplinary Enquiry is scheduled for " + Enquiry.EnquiryTime + " on the " + DayNumber(plannedDate.Day) + " of " + MonthName(plannedDate.Month) + " " + plannedDate.Year + " and will now be conducted at " + Enquiry.Place + ".  ");
                        PE1.Append("Failure to attend this enquiry without any acceptable reason will leave the company with no other choice but ");
                        PE1.Append("to accept that you do not wish to take advantage of your rights to hear and respond to the allegations against you.  ");
                        PE1.Append("We therefore call upon you to attend the Disciplinary Enquiry and not waive your rights.");
                        addLine(PE1.ToString());

                        addLine("Yours Faithfully");
                        addName("CHAIRMAN OF ENQUIRY");
                        break;
                }

                if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                WriteFile();

            }
        }

        /// <summary>
        /// Overload taking the contravention: builds the dismissal form (Completed), the
        /// in-absentia letter (HeldInAbsentia) or the notice to attend (Scheduled). Nothing happens
        /// when filepath is empty; other types match no case, and the first page is still saved.
        /// </summary>
        public static void CreatePDFEnquiry(Enquiry Enquiry, Contravention Contravention, Employer Employer, Employee Employee, string ImagePath, EmployerAddress Address, EmployerContact Contact, Department Department, Position Position, DateTime NotificationDate)
        {
            if (filepath != "")
            {
                Initialize();
                pageHeader = new PageHeader();

                pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
                string refNr = "Reference Number: " + string.Format("{0:X}", Enquiry.EnquiryID);

                switch ((EnquiryType)Enquiry.EnquiryType)
                {
                    case EnquiryType.Completed:
                        pageFooter = new Page_Footer("Dismissal Form - Annexure L");
                        addHeader(Page);

                        addreferenceNumber(refNr);
                        addHeading("DISMISSAL FORM");
                        addDetail("Date", Enquiry.EnquiryDate);
                        addDetail("Name of Employee", Employee.FullName);
                        addDetail("Department", Department.DepartmentName);
                        addDetail("Dear", Employee.FullName);
                        // The dismissal letter reads its effective date from NotifyDate, the last
                        // working day from SuspendDate and the hearing date from
                        // PreviousEnquiryDate.
                        DateTime dismissdate = DateTime.Parse(Enquiry.NotifyDate);
                        DateTime lastworkingday = DateTime.Parse(Enquiry.SuspendDate);
                        DateTime previousenquirydate = DateTime.Parse(Enquiry.PreviousEnquiryDate);
                        StringBuilder PE3 = new StringBuilder();
                        PE3.Append("At a Disciplinary Enquiry held on the ");
                        PE3.Append(DayNumber(previousenquirydate.Day) + " of " + MonthName(previousenquirydate.Month) + " " + previousenquirydate.Year);
                        PE3.Append(" you were found guilty of the following transgressions/allegations: ");
                        PE3.Append(ContraventionWizard.Offences[(ulong)Contravention.OffenceID].Description);
                        addLine(PE3.ToString());

                        PE3 = new StringBuilder();
                        PE3.Append("As a result of this Disciplinary Enquiry, the company has decided to terminate your service with effect from the ");
                        PE3.Append(DayNumber(dismissdate.Day) + " of " + MonthName(dismissdate.Month) + " " + dismissdate.Year);
                        PE3.Append(" and your last working day will be on the ");
                        PE3.Append(DayNumber(lastworkingday.Day) + " of " + MonthName(lastworkingday.Month) + " " + lastworkingday.Year + ".");
                        addLine(PE3.ToString());

                        PE3 = new StringBuilder();
                        PE3.Append("You may if you wish, appeal against this dismissal in terms of the company's appeal procedure.  ");
                        PE3.Append("For this purpose you must complete an appeal form within ten (10) days from today and hand the form to ");
                        PE3.Append(Enquiry.Chairperson + ".");
                        addLine(PE3.ToString());

                        addSignature("Chairman of Enquiry");
                        break;
                    case EnquiryType.HeldInAbsentia:
                        pageFooter = new Page_Footer("Disciplinary Enquiry", "Held In Absentia - Annexure G");
                        addHeader(Page);

                        addreferenceNumber(refNr);
                        addHeading("LETTER TO EMPLOYEE WHO DID NOT ATTEND A DISCIPLINARY ENQUIRY HELD IN ABSENTIA");
                        addDetail("Date", Enquiry.EnquiryDate);
                        addDetail("Name of Employee", Employee.FullName);
                        addDetail("Department", Department.DepartmentName);
                        addDetail("Dear", Employee.FullName);

                        DateTime rescheduledDate = DateTime.Parse(Enquiry.EnquiryDate);
                        DateTime postponedDate2 = DateTime.Parse(Enquiry.PreviousEnquiryDate);
                        PE3 = new StringBuilder();
                        PE3.Append("As advised previously, a Disciplinary Enquiry was conducted against you on the ");
                        PE3.Append(DayNumber(postponedDate2.Day) + " of " + MonthName(postponedDate2.Month) + " " + postponedDate2.Year);
                        PE3.Append(".  It was held in absentia as you failed to attend.");
                        addLine(PE3.ToString());

                        // Only a Verdict of 3 prints "guilty"; every other value, 0 included,
                        // prints "not guilty".
                        string verd = Enquiry.Verdict == 3 ? "guilty" : "not guilty";
                        addLine("The outcome of the enquiry is that you were found " + verd + " of: " + ContraventionWizard.Offences[(ulong)Contravention.OffenceID].Description);

                        PE3 = new StringBuilder();
                        PE3.Append("The company is now affording you another opportunity to come forward and present any mitigating factors that you may have in support of your case before the penalty decision is taken.  ");
                        PE3.Append("The date to allow you to present the mitigating factors and to listen to the penalty decision is at ");
                        PE3.Append(Enquiry.EnquiryTime + " on " + DayNumber(rescheduledDate.Day) + " of " + MonthName(rescheduledDate.Month) + " " + rescheduledDate.Year);
                        PE3.Append(" the venue is: " + Enquiry.Place);
                        PE3.Append(".  Once again we call upon you to exercise your rights by being and presenting mitigating factors.");
                        addLine(PE3.ToString());

                        addLine("Yours Faithfully");
                        addName("CHAIRMAN OF ENQUIRY");
                        break;
                    case EnquiryType.Scheduled:
                        pageFooter = new Page_Footer("Notice to attend a", "Disciplinary - Annexure D");
                        addHeader(Page);

                        addreferenceNumber(refNr);
                        addHeading("NOTIFICATION TO ATTEND DISCPLINARY ENQUIRY");
                        addDetail("Name of Employee", Employee.FullName);
                        addDetail("Employee Number", Employee.EmployeeNumber);
                        addDetail("Employee ID Number", Employee.IDNumber);
                        addDetail("Position of Employee", Position.PositionName);
                        addDetail("Department", Department.DepartmentName);
                        // The notice date is today's date formatted as yyyy-MM-dd, not a stored
                        // field.
                        addDetail("Date", DateTime.Now.ToString("yyyy-MM-dd"));
                        addLine("Kindly take notice that an enquiry will be held to investigate the alleged offence(s) as detail below: ");
                        addLine("The alleged offence against you are: ");
                        addLine(ContraventionWizard.Offences[(ulong)Contravention.OffenceID].Description);
                        addLine("Details of the alleged offence: ");
                        addLine(Contravention.DetailStrings[0]);
                        // The suspension sentence is added only for offence IDs 4, 15, 20, 22, 28,
                        // 31 and 42, and then only when Suspend is one of the two suspended
                        // values; every other ID skips it.
                        switch (Contravention.OffenceID)
                        {
                            case 4:
                            case 15:
                            case 20:
                            case 22:
                            case 28:
                            case 31:
                            case 42:
                                switch ((Suspend)Enquiry.Suspend)
                                {
                                    case Suspend.SuspendedWithoutPay:
                                        addLine("You are suspended without pay with effect from " + Enquiry.SuspendDate + " pending the outcome of the disciplinary enquiry.");
                                        break;
                                    case Suspend.SuspendedWithPay:
                                        addLine("You are suspended with full pay with effect from " + Enquiry.SuspendDate + " pending the outcome of the disciplinary enquiry.");
                                        break;
                                    case Suspend.NotSuspended: break;
                                }
                                break;
                        }
                        addLine("The arrangements for the Disciplinary Enquiry are as follows: ");
                        addDetail("Date", Enquiry.EnquiryDate);
                        addDetail("Time", Enquiry.EnquiryTime);
                        addDetail("Place", Enquiry.Place);
                        addDetail("Chairperson", Enquiry.Chairperson);
                        addDetail("Complainant", Enquiry.Complainant);
                        // The rights list uses \n line breaks inside one block; calcUsed splits on
                        // spaces alone, so its height estimate for this block counts only
                        // width-based wraps.
                        addLine("I confirm that I have been advised of the following:" +
                                "\n1. I am entitled to be assisted at the disciplinary by a fellow employee." +
                                "\n2. I am entitled to have an interpreter, if requested." +
                                "\n3. I am entitled to have the opportunity to confer with my represenative at reasonable times before during and after the enquiry." +
                                "\n4. I am entitled personally, or through my representative, to question the complainant and witnesses during the enquiry." +
                                "\n5. I am entitled to furnish evidence and to argue on the question of whether the misconduct occurred." +
                                "\n6. I am entitled to furnish evidence and to argue in mitigation of disciplinary action." +
                                "\n7. I have been advised that should I refuse/fail to attend the enquiry may be held in my absence." +
                                "\n8. I have been advised that I am entitled to lodge an Appeal against the decision of the Disciplinary Enquiry within ten (10) days of the decision.  The Appeal must be lodged with my Manager and must motivate fully the grounds of such Appeal and whether such Appeal is in respect of the decision and/or sanction of the Disciplinary Enquiry.  Any Appeal will be heard as soon as possible after such notice being given.");

                        // An empty string draws nothing but still adds its two blank 16-point
                        // lines of spacing.
                        addLine("");
                        addLine("As Witness: ");
                        addWriteName("Witness(1)", "Date:");
                        addWriteName("Witness(2)", "Date:");
                        addWriteName("Signature of employee/alleged offender/accused:");
                        addUnderDate("Date:");
                        addUnderDate("Date on which notification was issued:");
                        addUnderDate("Time at which notification was issued:");
                        addWriteName("Person who issued notification:");
                        addWriteName("Signature of such person:");
                        break;
                }

                if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                WriteFile();
            }

        }

        /// <summary>
        /// Removes every Saved handler at once; WriteFile calls this right after raising Saved.
        /// </summary>
        public static void ClearListeners()
        {
            Saved = null;
        }

        /// <summary>
        /// Suspension letter without a heading block: reference number, addressee and sender, the
        /// incident details and suspension period, the reporting instruction, then blanks for the
        /// recipient and witnesses. Nothing happens when filepath is empty.
        /// </summary>
        public static void CreateSuspension(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, Employee Employee, Suspension Suspension)
        {
            if (filepath != "")
            {
                Initialize();
                pageHeader = new PageHeader();

                pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
                // SuspendID is shown in hexadecimal: 26 prints as "1A".
                string refNr = "Reference Number: " + string.Format("{0:X}", Suspension.SuspendID);

                pageFooter = new Page_Footer("Suspension Letter - Annexure S");
                addHeader(Page);

                addreferenceNumber(refNr);
                addDetail("To", Employee.FullName);
                addDetail("From", Session.CurrentUser.FullName);
                addLine("NOTIFICATION OF SUSPENSION");
                addLine("The Company is presently conducting an investigation into an incident that took place on/ or about: ");
                addLine(Suspension.Details);
                addLine("You are hereby suspended from " + Suspension.StartDate + " to " + Suspension.EndDate + " pending the outcome of the investigation.");
                addLine("The conclusion of this investigation may result in a Disciplinary Enquiry being convened. Should this be the case, you shall be notified of the allegation against you, as well as the venue, date and time the enquiry will be held.  We therefore require you to report on " + Suspension.ReportDate + " at " + Suspension.ReportTime + " to " + Suspension.Person + ".  ");

                addWriteName("Received by");
                addWriteName("Date");
                addWriteName("Witness(1)", "Date");
                addWriteName("Witness(2)", "Date");
                addWriteName("Date");

                if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                WriteFile();
            }
        }

        /// <summary>
        /// Letter accepting an employee's repudiation of the contract. There is no empty-filepath
        /// check here, so it always builds and saves to whatever filepath holds.
        /// </summary>
        public static void CreateRepudiation(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, Repudiation Repudiation, Employee Employee)
        {
            Initialize();
            pageHeader = new PageHeader();

            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            // EmployeeNumber is passed as a string elsewhere in this class, and a string ignores
            // the X format, so the number prints as stored.
            string refNr = "Reference Number: " + string.Format("{0:X}", Employee.EmployeeNumber);

            pageFooter = new Page_Footer("Termination of service");
            addHeader(Page);

            addreferenceNumber(refNr);
            addHeading("ACCEPTANCE OF REPUDIATION");
            addDetail("Date", Repudiation.RepDate);
            addDetail("Attention", Employee.FullName);
            addLine("You are kindly advised that you have not tendered your service and did not report for duty to date.  We therefore wish to formally advise you that your repudiation of your contract of employment might lead to the termination thereof.");
            addLine("Although it was observed in South African Broadcasting Corporation v CCMA & others [2002] BLLR 693 (LAC) and SACWU V Dyasi [2001] 7 BLLR 731 (LAC) that the correct position in law is that, when an employee deserts, it is the employer who brings the contract to an end by accepting the employee’s repudiation.  It was pointed out in the matter that when the Applicant forms a fixed intention not to resume employment before the employer accepted the repudiation.");
            // The styled addLine overload prints this sentence in bold, with the usual spacing
            // after it.
            addLine("It is the employee, and not the employer, who has terminated the contract.", XFontStyle.Bold);
            addLine("We have made several unsuccessful attempts to contact you have to date failed to report.  You are formally instructed to report for duty on or before " + Repudiation.FinalDate + " and you are herewith formally advised that you will be subjected to a disciplinary enquiry as a result of your absence.");
            addLine("Failing to report to clarify or substantiate your absence will as a consequence prevent us from considering the reasons for your absence and we wish to record that it might result in the termination of your services as mentioned above.");
            addLine("Yours faithfully,");
            addName("Management");
            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            WriteFile();
        }

        /// <summary>
        /// Builds the certificate's first page, then asks a DisciplinaryProcesses object for the
        /// employee's records; the history and the save happen in DP_RequestCompleteCertificate
        /// when RequestComplete is raised. Until then the static document, cursor and gfx are still
        /// in use, so no other builder may run before the handler.
        /// </summary>
        public static void CreatePDFreportCertificateOfEmployment(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, Employee Employee)
        {
            Initialize();
            pageHeader = new PageHeader();

            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            string refNr = "Employee Number: " + string.Format("{0:X}", Employee.EmployeeNumber);

            pageFooter = new Page_Footer("Certificate of Employment");
            addHeader(Page);

            addreferenceNumber(refNr);
            addHeading("CERTIFICATE OF EMPLOYMENT");
            addDetailSmall("Date Employed", Employee.DateEmployed);
            addDetailSmall("ID Number", Employee.IDNumber);
            addDetailSmall("Name", Employee.Names + " " + Employee.Surname);
            addDetailSmall("Date Resigned", Employee.DateResigned);
            // With an int argument addLine adds blank space only, here a small 8-point gap before
            // the history title.
            addLine(8);
            addLine("Disciplinary History: ");
            XPen textp2 = new XPen(XColors.Black, 1);
            textp2.DashStyle = XDashStyle.Solid;
            textp2.LineCap = XLineCap.Flat;

            // The rule is placed 15 units above the cursor, back toward the title written just
            // before it, and runs from the left edge to x = availablewidth.
            int height2 = (availableheight - remainingheight + topmargin) - 15;
            gfx.DrawLine(textp2, tableft, height2, availablewidth, height2);

            DisciplinaryProcesses DP = new DisciplinaryProcesses(Employee);
            // The shortlist report uses the same handler, which writes the history sections and
            // calls WriteFile.
            DP.RequestComplete += DP_RequestCompleteCertificate;
            DP.Select();
        }

        /// <summary>
        /// Same flow as the certificate, with a name heading over more identity fields and the
        /// employee's name in the footer; the save happens in DP_RequestCompleteCertificate.
        /// </summary>
        public static void CreatePDFreportDisciplinaryHistoryShortlist(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, Employee Employee)
        {
            Initialize();
            pageHeader = new PageHeader();

            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            string refNr = "Employee Number: " + string.Format("{0:X}", Employee.EmployeeNumber);

            pageFooter = new Page_Footer(Employee.Names + " " + Employee.Surname);
            addHeader(Page);

            addreferenceNumber(refNr);
            addHeading(Employee.Names.ToUpper() + " " + Employee.Surname.ToUpper(), "Disciplinary History");
            addDetailSmall("Date Employed", Employee.DateEmployed);
            addDetailSmall("ID Number", Employee.IDNumber);
            addDetailSmall("Employee Name", Employee.Names);
            addDetailSmall("Employee Surname", Employee.Surname);
            addDetailSmall("Employee Number", Employee.EmployeeNumber);
            addLine(8);
            addLine("Disciplinary History: ");
            XPen textp2 = new XPen(XColors.Black, 1);
            textp2.DashStyle = XDashStyle.Solid;
            textp2.LineCap = XLineCap.Flat;

            int height2 = (availableheight - remainingheight + topmargin) - 15;
            gfx.DrawLine(textp2, tableft, height2, availablewidth, height2);

            DisciplinaryProcesses DP = new DisciplinaryProcesses(Employee);
            DP.RequestComplete += DP_RequestCompleteCertificate;
            DP.Select();
        }

        /// <summary>
        /// Appends the employee's contraventions, enquiries, suspensions, precautionary suspensions
        /// and repudiations to the document that the certificate or shortlist builder started, then
        /// saves it. sender has to be the DisciplinaryProcesses that raised the event, and its
        /// _Employee must have an EmployeeID, since .Value on an empty nullable throws
        /// InvalidOperationException.
        /// </summary>
        static void DP_RequestCompleteCertificate(object sender, EventArgs e)
        {
            DisciplinaryProcesses dp = sender as DisciplinaryProcesses;
            Employee employee = dp._Employee;
            List<Contravention> Tcontraventions = dp.Contraventions(employee.EmployeeID.Value);
            // Before each entry a new page is started if fewer than 70 units remain, so most
            // entries begin together on one page; addText's own break at 75 can still split an
            // entry.
            int padding = 70;
            foreach (Contravention con in Tcontraventions)
            {
                if (remainingheight < padding)
                {
                    AddPage();
                }

                addDetailSmall("Date of offence", con.ContraventionDate);
                // CategoryID counts from 1 and Categories is read with an index that counts from
                // 0, so ID 1 maps to element 0.
                addDetailSmall("Category of offence", ContraventionWizard.Categories[(int)con.CategoryID - 1].Description);
                addDetailSmall("Description of Offence", con.Details);
                addDetail("Outcome of offence", con.ContraventionStatus);


            }

            // Enquiries show only their date and outcome, under the fixed category "Enquiry".
            List<Enquiry> Tenquries = dp.Enquiries(employee.EmployeeID.Value);
            foreach (Enquiry en in Tenquries)
            {
                if (remainingheight < padding)
                {
                    AddPage();
                }
                //Enquiry Details
                addDetailSmall("Date of offence", en.EnquiryDate);
                addDetailSmall("Category of offence", "Enquiry");

                addDetail("Outcome of offence", en.Outcome);
            }

            //Suspension
            List<Suspension> Tsuspensions = dp.Suspension(employee.EmployeeID.Value);
            foreach (Suspension sus in Tsuspensions)
            {
                if (remainingheight < padding)
                {
                    AddPage();
                }

                // A Pay of 'P' means with pay; any other value, null included, reads as without
                // pay.
                char? y = sus.Pay;

                string category = "Suspension", description = "";
                addDetailSmall("Date of offence", sus.StartDate);

                description = "Person suspended";
                if (y == 'P')
                {
                    category += " with pay";
                    description += " with pay";
                }
                else
                {
                    category += " without pay";
                    description += " without pay";
                }

                addDetailSmall("Category of offence", category);
                description += " from " + sus.StartDate + " until " + sus.EndDate;
                addDetail("Description of Offence", description);
            }

            //Precautionary Suspension
            List<PrecautionarySuspension> SuspensionPS = dp.PrecautionarySuspension(employee.EmployeeID.Value);
            foreach (PrecautionarySuspension sus in SuspensionPS)
            {
                if (remainingheight < padding)
                {
                    AddPage();
                }

                string description2 = "";
                addDetailSmall("Date of offence", sus.StartDate);

                description2 = "Person suspended";

                addDetailSmall("Category of offence", "Pecationary Suspension");
                // The description joins the start and end dates with the report date and person,
                // all as stored strings.
                description2 += " from " + sus.StartDate + " until " + sus.EndDate + " pending appeal before " + sus.ReportDate + " to " + sus.ReportPerson;
                addDetail("Description of Offence", description2);
            }

            //Repudiation
            List<Repudiation> TRep = dp.Repudiations(employee.EmployeeID.Value);
            foreach (Repudiation rep in TRep)
            {
                if (remainingheight < padding)
                {
                    AddPage();
                }

                addDetailSmall("Date of offence", rep.RepDate);
                addDetailSmall("Category of offence", "Repudiation");
                addDetail("Description of Offence", rep.Detail);

            }

            //make sure the directory exists
            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            // Saving happens here, so the file only appears after RequestComplete; WriteFile then
            // raises Saved to any subscriber.
            WriteFile();

        }

        /// <summary>
        /// Lists each employee in OT.Employees followed by their contraventions: three identity
        /// lines, then a category and date pair for each offence. A new page is started before an
        /// employee when fewer than 60 units remain, and before an offence when fewer than 40
        /// remain.
        /// </summary>
        public static void CreatePDFreportOffenceTimeFrame(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, OffenceTimeFrame OT)
        {
            Initialize();
            pageHeader = new PageHeader();

            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            string refNr = "Start Date : " + OT.StartDate + ", End Date : " + OT.EndDate;

            pageFooter = new Page_Footer("Offence Time Frame");
            addHeader(Page);

            addreferenceNumber(refNr);
            addHeading("OFFENCE TIME FRAME", "Between " + OT.StartDate + " and " + OT.EndDate);

            foreach (Employee e in OT.Employees.Values)
            {
                // Checks 60 before an employee's three lines and 40 before each two-line offence
                // entry.
                if (remainingheight < 60)
                {
                    AddPage();
                }

                addDetailSmall("Employee Name", e.Names);
                addDetailSmall("Employee Surname", e.Surname);
                addDetail("Employee Number", e.EmployeeNumber);

                List<Contravention> Tcontraventions = OT.Contraventions(e.EmployeeID.Value);
                foreach (Contravention c in Tcontraventions)
                {
                    if (remainingheight < 40)
                    {
                        AddPage();
                    }

                    addDetailSmall("Offence Category", ContraventionWizard.Categories[(int)c.CategoryID - 1].Description);
                    addDetail("Date of Offence", c.ContraventionDate);
                }
            }

            //make sure the directory exists
            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            WriteFile();
        }

        /// <summary>
        /// Same layout as the time-frame report for the employees and contraventions in MR, headed
        /// by the month's name.
        /// </summary>
        public static void CreatePDFreportMonthly(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, MonthReport MR)
        {
            Initialize();
            pageHeader = new PageHeader();

            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            // MonthName returns a string, which ignores the X format, so this prints the month
            // name; a getMonth outside 1 to 12 gives an empty name.
            string refNr = "Month: " + string.Format("{0:X}", MonthName(MR.getMonth));

            pageFooter = new Page_Footer("Monthly Report");

            addHeader(Page);

            addreferenceNumber(refNr);
            addHeading("MONTHLY REPORT", MonthName(MR.getMonth));

            foreach (Employee e in MR.Employees.Values)
            {
                if (remainingheight < 60)
                {
                    AddPage();
                }

                addDetailSmall("Employee Name", e.Names);
                addDetailSmall("Employee Surname", e.Surname);
                addDetail("Employee Number", e.EmployeeNumber);

                List<Contravention> Tcontraventions = MR.Contraventions(e.EmployeeID.Value);
                foreach (Contravention c in Tcontraventions)
                {
                    if (remainingheight < 40)
                    {
                        AddPage();
                    }

                    addDetailSmall("Offence Category", ContraventionWizard.Categories[(int)c.CategoryID - 1].Description);
                    addDetail("Date of Offence", c.ContraventionDate);
                }
            }

            //make sure the directory exists
            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            WriteFile();
        }

        /// <summary>
        /// Draws the header, a heading and labelled fields with empty values, then the employee's
        /// name, surname and number on the first page.
        /// </summary>
        public static void CreatePDFreportResolvedUnresolved(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, Employee Employee)
        {
            Initialize();
            pageHeader = new PageHeader();

            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);

            pageFooter = new Page_Footer("Resolution of disciplinary issues");
            addHeader(Page);

            addHeading("RESOLUTION OF DISCIPLINARY ISSUES", "Month");

            addDetail("Date of offence", "");
            addDetail("Category of offence", "");
            addDetail("Description of Offence", "");
            addDetail("Outcome of offence", "");
            addDetail("Date of resolution", "");
            addLine("Employee involved");
            addDetail("Employee Name", Employee.Names);
            addDetail("Employee Surname", Employee.Surname);
            addDetail("Employee Number", Employee.EmployeeNumber);
        }

        /// <summary>
        /// Builds a title page, then starts a second page and draws a small pie from Values, whose
        /// keys label the legend and whose values are percentages.
        /// </summary>
        public static void CreatePDFreportDisciplinaryProcesses(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, DisciplinaryProcesses DP, Dictionary<string, double> Values)
        {
            Initialize();
            // SizePie.small makes the pie a quarter of the text width, 138 units on A4.
            SizePie size = SizePie.small;
            pageHeader = new PageHeader();

            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            pageFooter = new Page_Footer("Offences per Category");

            addHeader(Page);
            addHeading("OFFENCES PER CATEGORY", "From date1 to date2");
            addDetail("Offence category", "");
            addDetail("Ammount of offences", "");

            // AddPage puts the pie on a fresh page under its own header and footer.
            AddPage();

            DrawPie(Values, size, "Total Offences per Category");
        }

        /// <summary>
        /// Letter confirming termination after the employee did not report, using the repudiation
        /// heading and the dates stored in terminationOfService; it is built and saved to filepath.
        /// </summary>
        public static void CreateTermination(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, TerminationOfService terminationOfService, Employee Employee)
        {
            Initialize();
            pageHeader = new PageHeader();

            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            string refNr = "Reference Number: " + string.Format("{0:X}", Employee.EmployeeNumber);

            pageFooter = new Page_Footer("Termination of service");
            addHeader(Page);

            addreferenceNumber(refNr);
            addHeading("ACCEPTANCE OF REPUDIATION");
            addDetail("Date", terminationOfService.TerminationDate);
            addDetail("Attention", Employee.FullName);
            addLine("You are kindly advised that you have not reported on " + terminationOfService.ReportDate + " as instructed in a letter dated " + terminationOfService.NotificationDate + " sent via registered post.  In the letter we have communicated the fact that it is our view that you have formed a fixed intension not return to the workplace. We therefore wish to formally advise you that your repudiation of your contract of employment led to the termination of your contract of employment.");
            addLine("Since your action has been classified as desertion, you are advised that we are bringing your contract of employment to an end by accepting your repudiation thereof.  Your actions / inaction is sufficient to accept that you have formed a fixed intention not to resume employment before the employer accepted the repudiation.");
            addLine("It is therefore you, and not the employer, who has terminated the contract.", XFontStyle.Bold);
            addLine("You are now invited to collect your certificate of service and UI-19; we must advise that your UI-19 will reflect that you have absconded (13) as reason for termination of service.");
            addLine("Yours faithfully,");
            addName("Management");
            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            WriteFile();
        }

        /// <summary>
        /// Precautionary suspension notice: the incident details, the offence looked up from the
        /// contravention, the deadline and the person for representations, then blanks for the
        /// recipient and witnesses; it is built and saved to filepath.
        /// </summary>
        public static void CreatePrecautionarySuspension(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, Employee Employee, PrecautionarySuspension PS, Contravention Contravention)
        {
            Initialize();
            pageHeader = new PageHeader();

            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            string refNr = "Reference Number: " + string.Format("{0:X}", Employee.EmployeeNumber);

            pageFooter = new Page_Footer("Precautionary suspension");
            addHeader(Page);

            addreferenceNumber(refNr);
            addHeading("PRECAUTIONARY SUSPENSION FORM");
            addDetail("To", Employee.FullName);
            addDetail("From", Session.CurrentUser.FullName);
            addLine("NOTIFICATION OF PRECAUTIONARY SUSPENSION PENDING AN INVESTIGATION");
            addLine("The Company is presently conducting an investigation into an incident that took place on or about:");
            addLine(PS.Details);
            addLine("Regarding:");
            addLine(ContraventionWizard.Offences[(ulong)Contravention.OffenceID].Description);
            addLine("You are herewith formally invited to make representation by " + PS.ReportDate + " as to why the employer should not suspend you from the workplace.  You have the right to be represented by a fellow employee or trade union representative in filing your representation as referred to above.");
            addLine("You are required to file your representation for consideration on the date referred to above with " + PS.ReportPerson + ".");
            addWriteName("Recieved by", "Date");
            addWriteName("Witness (1)", "Date");
            addWriteName("Witness (2)", "Date");
            addWriteName("Date");
            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            WriteFile();
        }
        #endregion
    }
}
