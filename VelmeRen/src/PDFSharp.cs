/*
 * Builds PDF letters, forms and reports for disciplinary records with PdfSharpCore. One document,
 * page, XGraphics and cursor live in static fields, so only one document can be built at a time. A
 * Create method calls Initialize, sets pageHeader and pageFooter, draws the letterhead with
 * addHeader, then appends blocks through addText. addText estimates each block's height with
 * calcUsed and moves the block to a new headed page when under 75 units would remain. The method
 * then creates the target folder if missing and calls WriteFile, which saves, renames on a locked
 * file and raises Saved once. The two history reports save from DP_RequestCompleteCertificate
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using PdfSharpCore;
using PdfSharpCore.Pdf;
using PdfSharpCore.Drawing;
using PdfSharpCore.Drawing.Layout;
using PdfSharpCore.Drawing.Layout.enums;
using mitedex;

namespace VelmeRen
{
    /// <summary>
    /// Every member is static, so the class holds a single document in progress. The private
    /// helpers draw on Page through gfx and are only meaningful between Initialize and WriteFile.
    /// </summary>
    public static class PDFSharp
    {
        //** Global Variables **// 
        public static string fontS = null;
        //Height and width of paper being used
        static int paperwidth = 610;
        /// <summary>
        /// These starting values, and the ones derived below, only last until Initialize overwrites
        /// them from the A4 page size. Static initializers run in textual order, so availableheight
        /// below is computed from 850 and starts as 790.
        /// </summary>
        static int paperheight = 850;

        /// <summary>
        /// Left edge for body text, the pie chart and rule lines. addHeader moves it temporarily,
        /// to 75 beside the logo and then to 450, and restores it. Code reading it during the
        /// header therefore sees the shifted value.
        /// </summary>
        static int tableft = 20;
        /// <summary>
        /// Right margin. calcUsed subtracts both tableft and tabright again from availablewidth
        /// when deciding where a measured line wraps.
        /// </summary>
        static int tabright = 20;
        /// <summary>
        /// Added to the used height to turn remainingheight into a y coordinate measured from the
        /// top of the page.
        /// </summary>
        static int topmargin = 20;
        /// <summary>
        /// Space below the content area; together with topmargin it is subtracted from the paper
        /// height to give availableheight.
        /// </summary>
        static int bottommargin = 40;

        //height and width available on paper
        static int availableheight = paperheight - topmargin - bottommargin;
        /// <summary>
        /// Width of every text box; the box starts at tableft, so it spans from tableft to tableft
        /// plus this width.
        /// </summary>
        static int availablewidth = paperwidth - tableft - tabright;

        /// <summary>
        /// The vertical cursor, kept as the height still free rather than as a y value. Content is
        /// placed at y = availableheight - remainingheight + topmargin; with availableheight 782
        /// and remainingheight 700 that is 102. Helpers lower it after drawing, addHeader sets it
        /// below the letterhead, and page breaks refill it to availableheight.
        /// </summary>
        static int remainingheight = availableheight;
        static int remainintwidth = availablewidth;

        /// <summary>
        /// Brush for all text drawn through addText and addFooter; the pie legend uses black
        /// directly.
        /// </summary>
        static XSolidBrush fontColor = XBrushes.Black;

        /// <summary>
        /// Number printed in the footer. It is raised before a new page's header is drawn, so each
        /// footer shows its own page's number; Initialize resets it to 1.
        /// </summary>
        static int pagenumber = 1;

        /// <summary>
        /// Target path. Several Create methods do nothing while it is the empty string. WriteFile
        /// may replace it with a numbered variant, which stays here afterwards as the name actually
        /// written.
        /// </summary>
        public static string filepath = "";
        /// <summary>
        /// Copy of filepath taken when WriteFile starts; it stays unchanged while filepath moves
        /// through numbered variants.
        /// </summary>
        static string originalpath = "";
        /// <summary>
        /// Number for the next numbered file name; WriteFile sets it back to 0 after a save and
        /// before rethrowing an error it does not handle.
        /// </summary>
        static int retries = 0;

        /// <summary>
        /// Raised by WriteFile after a successful save with a null sender and null arguments, then
        /// cleared. A handler added before a Create call therefore hears about that one save only.
        /// </summary>
        public static event EventHandler Saved;
        #region Documment Members
        /// <summary>
        /// Replaced by each Initialize; everything drawn until WriteFile goes into this one
        /// document.
        /// </summary>
        static PdfSharpCore.Pdf.PdfDocument document = null;
        /// <summary>
        /// Drawing surface for the current Page. Whenever Page changes, gfx has to be recreated
        /// from it before anything is drawn, or output lands on the previous page.
        /// </summary>
        static XGraphics gfx;
        /// <summary>
        /// Rebuilt over gfx for every drawn block, so it draws on whichever page gfx currently
        /// belongs to.
        /// </summary>
        static XTextFormatter tf;
        /// <summary>
        /// Box the next text is laid out in: from the cursor down to the bottom of the content
        /// area, availablewidth wide.
        /// </summary>
        static XRect rect;
        /// <summary>
        /// The page gfx draws on, which is the last page added.
        /// </summary>
        static PdfPage Page;
        /// <summary>
        /// Font of the text being measured and drawn. calcUsed measures with it, so it has to be
        /// set first; nested header drawing overwrites it.
        /// </summary>
        static XFont FontG;

        /// <summary>
        /// Letterhead contents read by addHeader; any null field is skipped without leaving a gap.
        /// </summary>
        static PageHeader pageHeader;
        /// <summary>
        /// Footer text for every page. It has to be assigned before the first addHeader, because
        /// addHeader draws the footer.
        /// </summary>
        static Page_Footer pageFooter;
        /// <summary>
        /// Slice and legend colours for DrawPie, picked by position.
        /// </summary>
        static List<XBrush> _Colors;
        #endregion
        #region Initialize
        /// <summary>
        /// Starts a new document with one A4 page and resets the cursor, page count and metadata.
        /// Every Create method runs it first because addText, addHeader and WriteFile all work on
        /// the document, Page and gfx set up here. The paper size is read back from the page after
        /// PageSize.A4 is applied, and the working area is derived from it.
        /// </summary>
        static void Initialize()
        {
            document = new PdfDocument();
            pagenumber = 1;
            Page = document.AddPage();
            Page.Size = PageSize.A4;

            // The casts truncate the page dimensions. For A4 in points this is about 595 by 842,
            // so the content area is roughly 555 wide and 782 tall.
            paperwidth = (int)Page.Width;
            paperheight = (int)Page.Height;
            availableheight = paperheight - topmargin - bottommargin;
            availablewidth = paperwidth - tableft - tabright;

            remainingheight = availableheight;
            remainintwidth = availablewidth;
            // Document properties: a fixed creator label and the signed-in user's name as author.
            // CreationDate keeps only the date part of the session's LastActive text, and
            // DateTime.Parse throws FormatException if that text is not a date.
            document.Info.Creator = "BELTARO DISCIPLINARY";
            document.Info.Author = Session.CurrentUser.FullName;
            document.Info.CreationDate = DateTime.Parse(Session.CurrentSession.LastActive).Date;

            remainingheight = availableheight;
            remainintwidth = availablewidth;

            // Graphics for the first page. addHeader and addText draw through it, so it has to
            // exist before either is called.
            gfx = XGraphics.FromPdfPage(Page);

            // Rebuilt on every Initialize with 27 brushes in a fixed order. DrawPie gives the
            // first key the first brush, the second key the second and so on.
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
        #endregion
        #region WriteFile
        /// <summary>
        /// Saves the document to filepath. On IOException for a file that is open elsewhere it
        /// inserts "(n)" before the last four characters of the original path and tries again, with
        /// n counting up. Other exceptions, including other IO errors, propagate. Each
        /// new name is built from originalpath, so suffixes never stack: "report.pdf" becomes
        /// "report(1).pdf", then "report(2).pdf", never "report(1)(2).pdf".
        /// </summary>
        static void WriteFile()
        {
            // Capture the requested path before any retry changes filepath.
            originalpath = filepath;
            // The loop is left only by the break after a successful save or by a rethrown
            // exception. Each locked-file failure changes filepath and goes round again.
            while (true)
            {
                try
                {
                    document.Save(filepath);
                    // Blocks the calling thread for one second after the save succeeds, before
                    // Saved is raised.
                    System.Threading.Thread.Sleep(1000);
                }
                catch (IOException)
                {
                    // A failure counts as a name clash only when the file exists and cannot be
                    // opened exclusively. Anything else is rethrown with retries reset, for
                    // example a missing folder, where no file exists yet.
                    if (!File.Exists(filepath) || !IsFileLocked(new FileInfo(filepath)))
                    {
                        retries = 0;
                        throw;
                    }
                    retries++;
                    StringBuilder fileNameBuilder = new StringBuilder();
                    // With retries at 3, a path ending in out.pdf is rebuilt as out(3).pdf,
                    // because the suffix lands just before the fourth character from the end.
                    for (int i = 0; i < originalpath.Length; i++)
                    {
                        if (originalpath.Length - 4 == i)
                            fileNameBuilder.Append("(" + retries.ToString() + ")");
                        fileNameBuilder.Append(originalpath[i]);
                    }
                    filepath = fileNameBuilder.ToString();
                    continue;
                }
                break;
            }

            // Listeners are notified once and then dropped by ClearListeners, so the next document
            // needs fresh subscriptions.
            if (Saved != null)
            {
                Saved.Invoke(null, null);
                ClearListeners();
            }
            // Reset so the next document's numbered names start again at (1).
            retries = 0;
        }
        #endregion
        #region addText
        /// <summary>
        /// Draws Text at the cursor and lowers the cursor by calcUsed's estimate of its height. The
        /// box is placed at the cursor before measuring, so the text starts where the previous
        /// block ended; only afterwards is the remaining space checked. A null Text draws nothing
        /// and leaves the cursor alone, which lets callers pass optional fields straight through.
        /// An empty string still lowers the cursor.
        /// </summary>
        static void addText(string Text, int FontSize, XParagraphAlignment TextJustify, XFontStyle BoldItalic, PdfPage page)
        {
            if (Text != null)
            {
                int x = tableft;
                int y = availableheight - remainingheight + topmargin;

                rect = new XRect(x, y, availablewidth, remainingheight);

                // The font is built from fontS on each call; calcUsed measures with this FontG, so
                // it has to come first.
                FontG = new XFont(fontS, FontSize, BoldItalic);
                calcUsed(Text);

                // If the block would leave less than 75 units free, it is moved whole to a new
                // page rather than split. That page gets its header and footer, and the text is
                // measured again from the cursor left below the header.
                if (remainingheight < 75)
                {
                    PdfPage page2 = new PdfPage();
                    page2.Size = PageSize.A4;
                    // Raised before addHeader so the footer drawn on the new page carries the new
                    // number.
                    pagenumber++;
                    document.AddPage(page2);
                    Page = page2;
                    remainingheight = availableheight;
                    y = availableheight - remainingheight + topmargin;
                    rect = new XRect(x, y, availablewidth, remainingheight);
                    // gfx is switched to the new page before addHeader draws on it.
                    gfx = XGraphics.FromPdfPage(Page);
                    // addHeader itself calls addText, which replaces FontG and rect, so both are
                    // rebuilt below for this text.
                    addHeader(Page);
                    x = tableft;
                    y = availableheight - remainingheight + topmargin;
                    rect = new XRect(x, y, availablewidth, remainingheight);
                    FontG = new XFont(fontS, FontSize, BoldItalic);
                    calcUsed(Text);
                }

                // A new formatter is bound to gfx each time so it draws on the current page. The
                // alignment set on it is copied into the TextFormatAlignment passed to the draw
                // call, and the text is anchored to the top of rect.
                tf = new XTextFormatter(gfx);
                tf.Alignment = TextJustify;
                tf.DrawString(Text, FontG, fontColor, rect, new TextFormatAlignment { Horizontal = tf.Alignment, Vertical = XVerticalAlignment.Top });
            }
        }

        /// <summary>
        /// Estimates how tall Text will be at FontG and subtracts that from remainingheight. Words
        /// are measured one by one with a trailing space, and their widths add up until the total
        /// reaches the wrap limit. At that point a new line is counted and the width restarts at
        /// the current word. One more line is added for the last, partly filled line.
        /// XTextFormatter does its own wrapping when drawing, so this is an estimate.
        /// </summary>
        static void calcUsed(string Text)
        {
            if (Text != null)
            {
                double w = 0d;
                double h = 0d;
                double th = 0d;

                // Only single spaces separate words. A newline inside Text stays part of a word
                // and adds no counted line. A lone space splits into two empty words.
                string[] ws = Text.Split(' ');
                for (int q = 0; q < ws.Length; q++)
                {
                    XSize size = gfx.MeasureString(ws[q] + " ", FontG, XStringFormats.TopLeft);

                    w += size.Width;
                    // h is halved after each word is added, so it ends as a mean of word heights
                    // that leans on the last words. Three words of height 10 give 5, then 7.5,
                    // then 8.75; a single word gives half its height.
                    h += size.Height;

                    h = h / 2;

                    // The limit reads tableft, so inside addHeader lines wrap much sooner. With
                    // availablewidth 555 the limit is 555 - 20 - 20 - 10 = 505 normally, but only
                    // 555 - 450 - 20 - 10 = 75 while tableft is 450.
                    if (w >= availablewidth - tableft - tabright - 10)
                    {
                        w = size.Width;
                        th++;
                    }
                }
                th++;

                // th * h is truncated to int before subtracting; two lines with h of 8.75 remove
                // 17 units.
                remainingheight -= (int)(th * h);
            }
        }
        #endregion
        #region addLines
        /// <summary>
        /// Vertical spacing at the given size. The single space splits into two empty words, so h
        /// ends at three quarters of the height of a space at that size and one line is counted.
        /// Like any addText call, it can trigger a page break.
        /// </summary>
        static void addLine(int size)
        {
            addText(" ", size, XParagraphAlignment.Center, XFontStyle.Regular, Page);
        }

        /// <summary>
        /// Draws three strings in the same box at the fixed y of availableheight, near the bottom
        /// of the page. pageFooter.footer goes on the left, the page number in the centre, and a
        /// fixed label on the right, whose trailing spaces pull it in from the edge. It leaves
        /// remainingheight untouched. A null pageFooter makes the first DrawString call throw
        /// NullReferenceException.
        /// </summary>
        static void addFooter()
        {
            int x = tableft;
            int y = availableheight;
            rect = new XRect(x, y, availablewidth, remainingheight);
            FontG = new XFont(fontS, 10, XFontStyle.Regular);

            tf = new XTextFormatter(gfx);

            tf.Alignment = XParagraphAlignment.Left;
            tf.DrawString(pageFooter.footer, FontG, fontColor, rect, new TextFormatAlignment { Horizontal = tf.Alignment, Vertical = XVerticalAlignment.Top });

            tf.Alignment = XParagraphAlignment.Center;
            tf.DrawString("Page " + pagenumber, FontG, fontColor, rect, new TextFormatAlignment { Horizontal = tf.Alignment, Vertical = XVerticalAlignment.Top });

            tf.Alignment = XParagraphAlignment.Right;
            tf.DrawString("BELTARO DISCIPLINARY          ", FontG, fontColor, rect, new TextFormatAlignment { Horizontal = tf.Alignment, Vertical = XVerticalAlignment.Top });
        }

        /// <summary>
        /// Centred 16-point bold title with a 16-point blank before and after it.
        /// </summary>
        static void addHeading(string Heading)
        {
            addLine(16);
            addText(Heading, 16, XParagraphAlignment.Center, XFontStyle.Bold, Page);
            addLine(16);

        }

        /// <summary>
        /// Title with a smaller centred subtitle, double spacing above the title and below the
        /// subtitle. A null subHeading is skipped by addText, but the blanks around it are still
        /// added.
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
        /// Right-aligned 8-point reference line; the trailing spaces keep it off the right edge of
        /// the box.
        /// </summary>
        static void addreferenceNumber(string RefNr)
        {
            addText(RefNr + "          ", 8, XParagraphAlignment.Right, XFontStyle.Regular, Page);

        }

        /// <summary>
        /// Draws the letterhead and footer on the current page and leaves the cursor below the logo
        /// area. The name is centred at the top. Below it three columns start at the same y:
        /// address lines beside the 50 by 50 logo, registration numbers centred, and contact
        /// numbers from x 450. The body cursor ends 60 units below y, whatever the columns used: a
        /// name taking 12 units on a fresh 782-high page gives y = 765 and remainingheight 705.
        /// </summary>
        static void addHeader(PdfPage page)//generate header for page
        {
            addText(pageHeader.companyName, 16, XParagraphAlignment.Center, XFontStyle.Bold, page);
            // A small gap under the name. y then records the top of the logo and of all three
            // columns.
            remainingheight -= 5;
            int y = remainingheight;

            if (pageHeader.companyLogo != null)
            {
                // The logo's top-left corner sits at the cursor. Drawing it does not move
                // remainingheight, which is why the body position is later taken from y2.
                gfx.DrawImage(pageHeader.companyLogo, tableft, availableheight - remainingheight + topmargin , 50 , 50);
            }
            int y2 = remainingheight - 50;
            int TmpX = tableft;
            // Shift the address column 55 units right, the 50-unit logo plus a 5-unit gap; TmpX
            // keeps the original edge for restoring.
            tableft += 55;
            if (pageHeader.complex != null)
            {
                // Each address line lowers the cursor by calcUsed's estimate plus a few extra
                // units, so the lines stack downward beside the logo.
                addText(pageHeader.complex, 8, XParagraphAlignment.Left, XFontStyle.Regular, page);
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
            // Back to the top of the block for the centred column. tableft is restored so centring
            // uses the full width.
            remainingheight = y;
            tableft = TmpX;


            if (pageHeader.registerNr != null)
            {
                addText(pageHeader.registerNr, 8, XParagraphAlignment.Center, XFontStyle.Regular, page);
                remainingheight -= 6;
            }
            if (pageHeader.payeNr != null)
            {
                addText(pageHeader.payeNr, 8, XParagraphAlignment.Center, XFontStyle.Regular, page);
            }
            remainingheight = y;
            // The contact column is pinned at x 450 and left-aligned, independent of the page
            // width.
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

            XPen p = new XPen(XColors.Black, 1d);
            p.DashStyle = PdfSharpCore.Drawing.XDashStyle.Solid;
            p.LineCap = XLineCap.Flat;

            // The separator is drawn at a fixed y of 90, from the original left edge to x =
            // availablewidth. It does not follow the cursor, so it sits in the same place on every
            // page.
            int y3 = 90;
            gfx.DrawLine(p, TmpX, y3, availablewidth, y3);
            addLine("");
            addLine("");
            // Whatever the columns and blank lines consumed, the body starts 10 units under the
            // bottom of the logo area held in y2.
            remainingheight = y2 - 10;
            tableft = TmpX;
            // The footer is drawn last, after tableft is restored, so it uses the normal left
            // edge.
            addFooter();
        }
        #endregion
        #region addDetail
        /// <summary>
        /// Writes Heading and Detail as one 8-point left line, followed by two 16-point blanks.
        /// Concatenating a null Detail gives an empty piece, so the label still prints.
        /// </summary>
        static void addDetail(string Heading, string Detail)
        {
            addText(Heading + ": " + Detail, 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
            addLine(16);
        }

        /// <summary>
        /// Same label line with a single 8-point blank, for the denser lists in the history
        /// reports.
        /// </summary>
        static void addDetailSmall(string Heading, string Detail)
        {
            addText(Heading + ": " + Detail, 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(8);
        }

        /// <summary>
        /// Left-aligned 8-point paragraph followed by two 16-point blanks. A null Text draws and
        /// measures nothing, but the blanks are still added.
        /// </summary>
        static void addLine(string Text)
        {
            addText(Text, 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
            addLine(16);
        }

        /// <summary>
        /// Same as addLine(string) with a chosen style; used for bold statements and underlined
        /// section labels.
        /// </summary>
        static void addLine(string Text, XFontStyle style)
        {
            addText(Text, 8, XParagraphAlignment.Left, style, Page);
            addLine(16);
            addLine(16);
        }


        /// <summary>
        /// A labelled signature blank built from the person's name and a row of underscores, then
        /// one blank.
        /// </summary>
        static void addSignature(string Person)
        {
            addText(Person + "'s Signature:_______________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
        }

        /// <summary>
        /// Signature blank marked as optional, with an italic note in parentheses directly below it
        /// and no spacing between the two.
        /// </summary>
        static void addSignature(string Person, string subReason)
        {
            addText(Person + "'s Signature (if applicable):_______________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addText("(" + subReason + ")", 8, XParagraphAlignment.Left, XFontStyle.Italic, Page);
            addLine(16);
        }

        /// <summary>
        /// A label followed by an underscore blank for handwriting.
        /// </summary>
        static void addWriteName(string Word)
        {
            addText(Word + ":_______________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
        }

        /// <summary>
        /// An underscore blank with Name printed beneath it, each followed by a 16-point blank, for
        /// a signature above a printed title.
        /// </summary>
        static void addName(string Name)
        {
            addText("_______________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
            addText(Name, 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
        }

        /// <summary>
        /// Date label on its own line, then an underscore blank on the next, with no spacing
        /// between the two.
        /// </summary>
        static void addUnderDate(string Date)
        {
            addText(Date, 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addText("__________________________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
        }

        /// <summary>
        /// Two labelled blanks on one line separated by two spaces; if the labels are long, the
        /// line can wrap within the box.
        /// </summary>
        static void addWriteName(string word1, string word2)
        {
            addText(word1 + ":_______________________________  " + word2 + ":_______________________________", 8, XParagraphAlignment.Left, XFontStyle.Regular, Page);
            addLine(16);
        }

        #endregion
        #region pageSetup
        /// <summary>
        /// Stores the font family used by every XFont this class creates. It has to be called, or
        /// fontS set, before any Create method draws text.
        /// </summary>
        static void pageSetup(string fontName)
        {
            fontS = fontName;
        }
        #endregion
        #region monthName
        /// <summary>
        /// English name for months 1 to 12. Any other number matches no case and returns the empty
        /// string, so 13 gives "".
        /// </summary>
        public static string MonthName(int Month)
        {
            string monthName = "";
            switch (Month)
            {
                case 1:
                    monthName = "January";
                    break;

                case 2:
                    monthName = "February";
                    break;

                case 3:
                    monthName = "March";
                    break;

                case 4:
                    monthName = "April";
                    break;

                case 5:
                    monthName = "May";
                    break;

                case 6:
                    monthName = "June";
                    break;

                case 7:
                    monthName = "July";
                    break;

                case 8:
                    monthName = "August";
                    break;

                case 9:
                    monthName = "September";
                    break;

                case 10:
                    monthName = "October";
                    break;

                case 11:
                    monthName = "November";
                    break;

                case 12:
                    monthName = "December";
                    break;
            }

            return monthName;
        }
        #endregion
        #region DayNumber
        /// <summary>
        /// Day number with its English ordinal suffix: 22 gives 22nd and 13 gives 13th. Numbers
        /// outside 1 to 31 match no case and come back as bare digits, so 0 gives 0.
        /// </summary>
        static string DayNumber(int Day)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Day);
            //("st", "nd", "rd" & "th") 
            //1st, 21st and 31st 
            //2nd and 22nd 
            //3rd and 23rd 
            //NB: numbers ending in 'teen' always take 'th' .
            switch (Day)
            {
                case 1:
                case 21:
                case 31:
                    sb.Append("st");
                    break;

                case 2:
                case 22:
                    sb.Append("nd");
                    break;

                case 3:
                case 23:
                    sb.Append("rd");
                    break;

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
                case 30:
                    sb.Append("th");
                    break;
            }

            return sb.ToString();
        }
        #endregion
        #region addPage
        /// <summary>
        /// Adds a page, switches gfx to it and draws its header and footer, leaving the cursor
        /// below the letterhead. Unlike the break inside addText, it carries no pending text over.
        /// Reports call it before starting a block when remainingheight drops below their own
        /// threshold.
        /// </summary>
        static void AddPage()
        {
            PdfPage page2 = new PdfPage();
            pagenumber++;
            document.AddPage(page2);
            Page = page2;

            // Size is set after the page is added. The working area is not recomputed, because
            // every page this class creates is A4.
            Page.Size = PageSize.A4;
            remainingheight = availableheight;
            gfx = XGraphics.FromPdfPage(Page);
            addHeader(Page);

        }
        #endregion
        #region createPieChart
        /// <summary>
        /// Draws a heading, then a pie chart at the left with a legend to its right. Values are
        /// percentages: each angle is 360 * value / 100, so 25 gives a 90-degree slice. Slices are
        /// laid end to end from angle 0 in the dictionary's enumeration order, which is also the
        /// legend order. Neither the chart nor the legend lowers remainingheight.
        /// </summary>
        static void DrawPie(Dictionary<string, double> Values, SizePie size, string Heading)
        {
            //place heading
            addHeading(Heading);

            addLine(16);
            int colorindex = 0;
            List<double> angles = new List<double>();
            XRect r;
            int width = 0;
            // The chart is a square whose side is a share of the width between margins. With
            // paperwidth 595 that width is 555, giving 138 for small (138.75 truncated), 277 for
            // medium and 555 for large.
            switch (size)
            {
                case SizePie.small:
                    width = paperwidth - (tableft + tabright);
                    width = (int)(width * 0.25);
                    break;

                case SizePie.medium:
                    width = paperwidth - (tableft + tabright);
                    width = (int)(width * 0.5);
                    break;

                case SizePie.large:
                    width = paperwidth - (tableft + tabright);
                    break;
            }

            int gapSize = 10;

            // Legend squares start to the right of the chart. For small with tableft 20, x = 60 +
            // 138 + 5 = 203, and the legend text starts at tx = 203 + 10 + 10 = 223.
            int x = (tableft * 3) + width + (gapSize / 2);
            int Rwidth = paperwidth - (tableft + tabright) - width - tableft - (gapSize * 2);
            int Rheight = paperheight - (topmargin + bottommargin);

            int tx = x + gapSize + (tableft / 2);
            // Each legend row moves down gapSize plus 15, which is 25 units. The text baseline
            // sits FontSize below the row top, level with the bottom of the 10-unit square.
            int y = ((int)(gapSize * 1.5));
            int ty = availableheight - remainingheight + topmargin;

            int FontSize = 8;
            FontG = new XFont(fontS, FontSize, XFontStyle.Regular);
            // Chart box at tableft and the current cursor y, width by width, so the pie is a
            // circle.
            r = new XRect(tableft, availableheight - remainingheight + topmargin, width, width);

            //do pie chart

            foreach (string s in Values.Keys)
            {
                //do legend
                gfx.DrawRectangle(_Colors[colorindex], x, ty, gapSize, gapSize);
                // Counts the keys as colours are picked. _Colors holds 27 brushes, so a 28th key
                // would index past the list and throw ArgumentOutOfRangeException.
                colorindex++;
                double angle = 360 * (Values[s] / (double)100);
                angles.Add(angle);
                // The label rounds to two decimals, so 33.3333 prints as 33.33%; the angle above
                // uses the unrounded value.
                gfx.DrawString(Math.Round(Values[s], 2) + "%: " + s, FontG, XBrushes.Black, tx, ty + FontSize);
                ty += gapSize + y;
            }
            double sv = 0;
            // Second pass in the same order, so slice i gets the colour of legend row i; sv is the
            // running start angle.
            for (int i = 0; i < colorindex; i++)
            {
                gfx.DrawPie(_Colors[i], r, sv, angles[i]);
                sv += angles[i];
            }
        }
        #endregion

        #region Public Methods

        #region CreatePDFWarning
        /// <summary>
        /// Builds one of four warning forms chosen by Contravention.PenaltyLevel and saves it to
        /// filepath. With filepath empty, nothing happens at all. A level other than 1 to 4 matches
        /// no case, so no header or body is drawn and a blank page is saved. Each case sets
        /// pageFooter before addHeader because the header draws the footer.
        /// </summary>
        public static void CreatePDFWarning(Contravention Contravention, Employer Employer, string ImagePath, EmployerAddress Address, EmployerContact Contact, Department Department, Position Position, Employee Employee)
        {
            if (filepath != "")
            {
                Initialize();
                pageHeader = new PageHeader();
                pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
                // {0:X} formats an integer id in uppercase hexadecimal, so an id of 255 prints as
                // FF.
                string refNr = "Reference Number: " + string.Format("{0:X}", Contravention.ContraventionID);
                switch (Contravention.PenaltyLevel)
                {
                    case 1: // Reprimand
                        {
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
                            // Offences is looked up by the contravention's offence id;
                            // OffenceID.Value throws InvalidOperationException when the id is
                            // null.
                            addDetail("Reason", ContraventionWizard.Offences[Contravention.OffenceID.Value].Description);
                            addLine("Details: ");
                            // This form reads DetailStrings[0] and [1], so the array needs at
                            // least two entries.
                            addLine(Contravention.DetailStrings[0]);
                            addLine("I recommend that the following Disciplinary Action be taken: ");
                            addLine(Contravention.DetailStrings[1]);
                            addSignature("Employee");
                            addSignature("Manager");
                            addSignature("Employee Representative", "This verbal warning is valid for a period of three (3) months.");
                            break;
                        }
                    case 2: //Written Warning
                        {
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
                            addLine(ContraventionWizard.Offences[Contravention.OffenceID.Value].Description);
                            addLine("Recommended Disciplinary Action to rectify behaviour or performance: ");
                            addLine(Contravention.DetailStrings[0]);
                            addLine("Possible action/Consequences if such offence/behaviour re-occurs or no improvement is shown: ");
                            addLine(Contravention.DetailStrings[1]);
                            // The written-warning form also reads DetailStrings[2], so it needs
                            // three entries.
                            addDetail("Other comments", Contravention.DetailStrings[2]);
                            addSignature("Employee");
                            addSignature("Manager");
                            addSignature("Employee Representative", "This written is valid for a period of six (6) months.");

                            break;
                        }
                    case 3: // Final Written Warning
                        {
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
                            addLine(ContraventionWizard.Offences[Contravention.OffenceID.Value].Description);
                            addLine("Recommended Disciplinary Action to rectify behaviour or performance: ");
                            // The detail entries are read only when Details is not the empty
                            // string. A contravention without details still produces the form,
                            // with those sections empty.
                            if (Contravention.Details != "") addLine(Contravention.DetailStrings[0]);
                            addLine("Possible action/Consequences if such offence/behaviour re-occurs or no improvement is shown: ");
                            if (Contravention.Details != "") addLine(Contravention.DetailStrings[1]);
                            if (Contravention.Details != "") addDetail("Other comments", Contravention.DetailStrings[2]);
                            addSignature("Employee");
                            addSignature("Manager");
                            addSignature("Employee Representative", "This final written is valid for a period of twelve (12) months.");

                            break;
                        }
                    case 4: // Investigation Notification
                        {
                            pageFooter = new Page_Footer("Disciplinary Enquiry Investigation", "Notification - Annexure C");
                            addHeader(Page);
                            addreferenceNumber(refNr);
                            addHeading("DISCIPLINARY ENQUIRY INVESTIGATION FORM");
                            addDetail("To", Employee.FullName);
                            addDetail("From", Session.CurrentUser.FullName);
                            addLine("Re: NOTIFICATION OF DISCIPLINARY ENQUIRY INVESTIGATION");
                            // The long sentence becomes the label of a detail line, so the date
                            // follows it after a colon.
                            addDetail("The Company is presently conducting an investigation into an incident that took place on", Contravention.ContraventionDate);
                            addDetail("About", Contravention.DetailStrings[0]);
                            addDetail("Regarding", Contravention.DetailStrings[1]);
                            addLine("The conclusion of this investigation may result in a Disciplinary Enquiry being convened.  Should this be the case, you shall be notified of the allegation against you, as well as the venue, date and time the enquiry will be held.");
                            addWriteName("Received by", "Date");
                            addWriteName("Witness(1)", "Date");
                            addWriteName("Witness(2)", "Date");
                            addWriteName("Date");

                            break;
                        }
                }
                // Creates the whole missing folder chain so Save does not fail with
                // DirectoryNotFoundException. WriteFile then saves and notifies listeners.
                if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                }
                WriteFile();
            }
        }
        #endregion
        #region CreatePDFEnquiry
        /// <summary>
        /// Tries to open the file for reading and writing with no sharing. An IOException counts as
        /// locked; success means no other handle blocks it. The stream is closed in finally, so the
        /// probe itself does not keep the file open. Exceptions other than IOException, such as
        /// UnauthorizedAccessException, pass to the caller.
        /// </summary>
        static bool IsFileLocked(FileInfo file)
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
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }


        /// <summary>
        /// Letters that refer back to an earlier enquiry: a postponement, or a new date after the
        /// employee did not attend. The letter type comes from Enquiry.EnquiryType, and any other
        /// type saves a blank page. Dates stored as text are parsed with DateTime.Parse and
        /// reworded with DayNumber and MonthName. Unparsable text throws FormatException before
        /// anything is saved.
        /// </summary>
        public static void CreatePDFEnquiry(Enquiry Enquiry, Enquiry PreviousEnquiry, Employer Employer, Employee Employee, string ImagePath, EmployerAddress Address, EmployerContact Contact, Department Department, Position Position, DateTime NotificationDat)
        {
            if (filepath != "")
            {
                Initialize();
                pageHeader = new PageHeader();
                StringBuilder sb = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
                string refNr = "Reference Number: " + string.Format("{0:X}", Enquiry.EnquiryID);
                switch ((EnquiryType)Enquiry.EnquiryType)
                {
                    case EnquiryType.Postponed:
                        {
                            pageFooter = new Page_Footer("Postponing the", "Disciplinary Enquiry - Annexure F");
                            addHeader(Page);
                            addreferenceNumber(refNr);

                            //MAKE DATETIME
                            DateTime enquiryDate = DateTime.Parse(Enquiry.EnquiryDate);
                            // The earlier date comes from PreviousEnquiry, so that argument has to
                            // be supplied for this letter.
                            DateTime prevEnquiryDate = DateTime.Parse(PreviousEnquiry.EnquiryDate);

                            addHeading("LETTER TO EMPLOYEE IF DISCIPLINARY ENQUIRY IS TO BE POSTPONED");
                            addDetail("Date", Enquiry.EnquiryDate);
                            addDetail("Name of Employee", Employee.FullName);
                            addDetail("Department", Department.DepartmentName);
                            addDetail("Dear", Employee.Names);
                            sb = new StringBuilder();
                            // Day 2 is written as "the 2nd day of" followed by the month name and
                            // year.
                            sb.Append("You were informed that a Disciplinary Enquiry would be conducted on the " + DayNumber(prevEnquiryDate.Day) + " day of " + MonthName(prevEnquiryDate.Month) + " " + prevEnquiryDate.Year + " into allegations against you.  ");
                            sb.Append("You were also notified of your right to be represented by a representative of your choice from within your operating unit, ");
                            sb.Append("as well as other rights to which you are entitled.  ");
                            sb.Append("This enquiry would give you the opportunity to answer to the said allegations, ");
                            sb.Append("as well as to present evidence or witnesses you may have.");
                            sb2 = new StringBuilder();
                            // The new date, time and place all come from Enquiry; the time is
                            // printed as stored.
                            sb2.Append("The Disciplinary Enquiry is re-scheduled for " + Enquiry.EnquiryTime + " on the " + DayNumber(enquiryDate.Day) + " of " + MonthName(enquiryDate.Month) + " " + enquiryDate.Year + " at " + Enquiry.Place + " to give you every reasonable opportunity to attend.  ");
                            sb2.Append("Attached is a copy of the Charge Sheet, stipulating the allegations against you.  Should you not attend the re-scheduled ");
                            sb2.Append("Disciplinary Enquiry without acceptable reasons, then the company with no other choice but to accept that you do not wish ");
                            sb2.Append("to take advantage of your rights to hear and respond to the allegations against you.  In that case, the Disciplinary Enquiry ");
                            sb2.Append("may be conducted in your absence and a decision will be taken based on the facts available at that time.  ");
                            sb2.Append("We therefore urge you to attend the Disciplinary Enquiry and not waive your rights.");
                            addLine(sb.ToString());
                            addLine(sb2.ToString());
                            addLine("Yours Faithfully");
                            addName("CHAIRMAN OF ENQUIRY");
                            break;
                        }
                    case EnquiryType.RefusedToAttend:
                        {
                            pageFooter = new Page_Footer("Employee refusing to attend", "Disciplinary Enquiry - Annexure E");
                            addHeader(Page);
                            addreferenceNumber(refNr);
                            addHeading("LETTER TO EMPLOYEE REFUSING TO ATTEND DISCIPLINARY ENQUIRY");
                            addDetail("Date", Enquiry.EnquiryDate);
                            addDetail("Name of Employee", Employee.FullName);
                            addDetail("Department", Department.DepartmentName);
                            addDetail("Dear", Employee.Names);
                            DateTime enquiryDate = DateTime.Parse(Enquiry.EnquiryDate);
                            DateTime prevEnquiryDate = DateTime.Parse(PreviousEnquiry.EnquiryDate);
                            // Parsed from the previous enquiry's offence date, which this letter
                            // presents as the day written notice was given.
                            DateTime prevOffenceDate = DateTime.Parse(PreviousEnquiry.OffenceDate);
                            sb = new StringBuilder();
                            sb.Append("On the " + DayNumber(prevOffenceDate.Day) + " day of " + MonthName(prevOffenceDate.Month) + " " + prevOffenceDate.Year + ", you were given written notice that a Disciplinary Enquiry would be conducted ");
                            sb.Append("on the " + DayNumber(prevEnquiryDate.Day) + " day of " + MonthName(prevEnquiryDate.Month) + " " + prevEnquiryDate.Year + " at " + Enquiry.PreviousEnquiryPlace + " into allegations against you.  ");
                            sb.Append("As you failed to attend this enquiry, I would like to inform you of the following:");
                            addLine(sb.ToString());
                            sb = new StringBuilder();
                            // Here the previous enquiry's date is printed as stored text, not
                            // reworded like the other dates.
                            sb.Append("The Disciplinary Enquiry scheduled for " + PreviousEnquiry.EnquiryTime + " on " + PreviousEnquiry.EnquiryDate + " and has been postponed to give you every reasonable opportunity to ");
                            sb.Append("consider your position and prepare fot the action against you.");
                            addLine(sb.ToString());
                            sb = new StringBuilder();
                            sb.Append("The Disciplinary Enquiry is scheduled for " + Enquiry.EnquiryTime + " on the " + DayNumber(enquiryDate.Day) + " of " + MonthName(enquiryDate.Month) + " " + enquiryDate.Year + " and will now be conducted at " + Enquiry.Place + ".  ");
                            sb.Append("Failure to attend this enquiry without any acceptable reason will leave the company with no other choice but ");
                            sb.Append("to accept that you do not wish to take advantage of your rights to hear and respond to the allegations against you.  ");
                            sb.Append("We therefore call upon you to attend the Disciplinary Enquiry and not waive your rights.");
                            addLine(sb.ToString());
                            addLine("Yours Faithfully");
                            addName("CHAIRMAN OF ENQUIRY");
                            break;
                        }
                }
                if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                }
                WriteFile();
            }
        }

        /// <summary>
        /// Letters about the current enquiry itself: a dismissal after a completed enquiry, a
        /// letter after one held without the employee, or a notice to attend. Any other enquiry
        /// type saves a blank page. In all three letters the offence description comes from the
        /// passed Contravention.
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
                        {
                            pageFooter = new Page_Footer("Dismissal Form - Annexure L");
                            addHeader(Page);
                            addreferenceNumber(refNr);
                            addHeading("DISMISSAL FORM");
                            addDetail("Date", Enquiry.EnquiryDate);
                            addDetail("Name of Employee", Employee.FullName);
                            addDetail("Department", Department.DepartmentName);
                            addDetail("Dear", Employee.FullName);

                            // All three stored dates have to parse, or DateTime.Parse throws
                            // before the letter is saved. notDate becomes the effective date of
                            // termination and susDate the last working day.
                            DateTime notDate = DateTime.Parse(Enquiry.NotifyDate);
                            DateTime susDate = DateTime.Parse(Enquiry.SuspendDate);
                            DateTime PrevEnquiry = DateTime.Parse(Enquiry.PreviousEnquiryDate);

                            StringBuilder details = new StringBuilder();
                            details.Append("At a Disciplinary Enquiry held on the ");
                            details.Append(DayNumber(PrevEnquiry.Day) + " of " + MonthName(PrevEnquiry.Month) + " " + PrevEnquiry.Year);
                            details.Append(" you were found guilty of the following transgressions/allegations: ");
                            details.Append(ContraventionWizard.Offences[Contravention.OffenceID.Value].Description);
                            addLine(details.ToString());

                            details = new StringBuilder();
                            details.Append("As a result of this Disciplinary Enquiry, the company has decided to terminate your service with effect from the ");
                            details.Append(DayNumber(notDate.Day) + " of " + MonthName(notDate.Month) + " " + notDate.Year);
                            details.Append(" and your last working day will be on the ");
                            details.Append(DayNumber(susDate.Day) + " of " + MonthName(susDate.Month) + " " + susDate.Year + ".");
                            addLine(details.ToString());

                            details = new StringBuilder();
                            details.Append("You may if you wish, appeal against this dismissal in terms of the company's appeal procedure.  ");
                            details.Append("For this purpose you must complete an appeal form within ten (10) days from today and hand the form to ");
                            details.Append(Enquiry.Chairperson + ".");
                            addLine(details.ToString());

                            addSignature("Chairman of Enquiry");
                            break;
                        }
                    case EnquiryType.HeldInAbsentia:
                        {
                            pageFooter = new Page_Footer("Disciplinary Enquiry", "Held In Absentia - Annexure G");
                            addHeader(Page);
                            addreferenceNumber(refNr);
                            addHeading("LETTER TO EMPLOYEE WHO DID NOT ATTEND A DISCIPLINARY ENQUIRY HELD IN ABSENTIA");
                            addDetail("Date", Enquiry.EnquiryDate);
                            addDetail("Name of Employee", Employee.FullName);
                            addDetail("Department", Department.DepartmentName);
                            addDetail("Dear", Employee.FullName);
                            DateTime enDate = DateTime.Parse(Enquiry.EnquiryDate);
                            DateTime prEn = DateTime.Parse(Enquiry.PreviousEnquiryDate);
                            StringBuilder sb = new StringBuilder();
                            sb.Append("As advised previously, a Disciplinary Enquiry was conducted against you on the ");
                            sb.Append(DayNumber(prEn.Day) + " of " + MonthName(prEn.Month) + " " + prEn.Year);
                            sb.Append(".  It was held in absentia as you failed to attend.");
                            addLine(sb.ToString());

                            // A Verdict of 3 reads as guilty; every other value, including 0,
                            // reads as not guilty.
                            string verdict = Enquiry.Verdict == 3 ? "guilty" : "not guilty";
                            addLine("The outcome of the enquiry is that you were found " + verdict + " of: " + ContraventionWizard.Offences[Contravention.OffenceID.Value].Description);
                            sb = new StringBuilder();
                            sb.Append("The company is now affording you another opportunity to come forward and present any mitigating factors that you may have in support of your case before the penalty decision is taken.  ");
                            sb.Append("The date to allow you to present the mitigating factors and to listen to the penalty decision is at ");
                            sb.Append(Enquiry.EnquiryTime);
                            sb.Append(" on " + DayNumber(enDate.Day) + " of " + MonthName(enDate.Month) + " " + enDate.Year);
                            sb.Append(" the venue is: " + Enquiry.Place);
                            sb.Append(".  Once again we call upon you to exercise your rights by being and presenting mitigating factors.");
                            addLine(sb.ToString());
                            addLine("Yours Faithfully");
                            addName("CHAIRMAN OF ENQUIRY");

                            break;
                        }
                    case EnquiryType.Scheduled:
                        {
                            pageFooter = new Page_Footer("Notice to attend a", "Disciplinary - Annexure D");
                            addHeader(Page);
                            addreferenceNumber(refNr);
                            addHeading("NOTIFICATION TO ATTEND DISCPLINARY ENQUIRY");
                            addDetail("Name of Employee", Employee.FullName);
                            addDetail("Employee Number", Employee.EmployeeNumber);
                            addDetail("Employee ID Number", Employee.IDNumber);
                            addDetail("Position of Employee", Position.PositionName);
                            addDetail("Department", Department.DepartmentName);
                            // The notice carries today's date in year-month-day form, not a stored
                            // date.
                            addDetail("Date", DateTime.Now.ToString("yyyy-MM-dd"));
                            addLine("Kindly take notice that an enquiry will be held to investigate the alleged offence(s) as detail below: ");
                            addLine("The alleged offence against you are: ");
                            addLine(ContraventionWizard.Offences[Contravention.OffenceID.Value].Description);
                            addLine("Details of the alleged offence: ");
                            addLine(Contravention.DetailStrings[0]);
                            // Only these offence ids add a suspension sentence; for any other id
                            // the suspension setting is ignored. The cast from the nullable id
                            // throws InvalidOperationException when it has no value.
                            switch ((int)Contravention.OffenceID)
                            {
                                case 4: //VerballyAbuse
                                case 15://FalseRep
                                case 20://DangerousWeapon
                                case 22://PublicViol
                                case 28://StrainRelation
                                case 31://Intimidation
                                case 42://PublicViolation
                                    {
                                        // NotSuspended, and any value matching no case, adds
                                        // nothing.
                                        switch ((Suspend)Enquiry.Suspend)
                                        {
                                            case Suspend.SuspendedWithoutPay:
                                                {
                                                    addLine("You are suspended without pay with effect from " + Enquiry.SuspendDate + " pending the outcome of the disciplinary enquiry.");
                                                    break;
                                                }
                                            case Suspend.SuspendedWithPay:
                                                {
                                                    addLine("You are suspended with full pay with effect from " + Enquiry.SuspendDate + " pending the outcome of the disciplinary enquiry.");
                                                    break;
                                                }
                                            case Suspend.NotSuspended:
                                                {
                                                    break;
                                                }
                                        }
                                        break;
                                    }
                            }

                            addLine("The arrangements for the Disciplinary Enquiry are as follows: ");
                            addDetail("Date", Enquiry.EnquiryDate);
                            addDetail("Time", Enquiry.EnquiryTime);
                            addDetail("Place", Enquiry.Place);
                            addDetail("Chairperson", Enquiry.Chairperson);
                            addDetail("Complainant", Enquiry.Complainant);
                            addLine("I confirm that I have been advised of the following:\n1. I am entitled to be assisted at the disciplinary by a fellow employee.\n2. I am entitled to have an interpreter, if requested.\n3. I am entitled to have the opportunity to confer with my represenative at reasonable times before during and after the enquiry.\n4. I am entitled personally, or through my representative, to question the complainant and witnesses during the enquiry.\n5. I am entitled to furnish evidence and to argue on the question of whether the misconduct occurred.\n6. I am entitled to furnish evidence and to argue in mitigation of disciplinary action.\n7. I have been advised that should I refuse/fail to attend the enquiry may be held in my absence.\n8. I have been advised that I am entitled to lodge an Appeal against the decision of the Disciplinary Enquiry within ten (10) days of the decision.  The Appeal must be lodged with my Manager and must motivate fully the grounds of such Appeal and whether such Appeal is in respect of the decision and/or sanction of the Disciplinary Enquiry.  Any Appeal will be heard as soon as possible after such notice being given.");
                            // An empty string is not null, so this still lowers the cursor by one
                            // short line plus two blanks.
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
                }
                if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                }
                WriteFile();
            }
        }

        /// <summary>
        /// Removes every Saved handler at once. WriteFile calls it after raising Saved, and callers
        /// can use it to drop a subscription when no save will follow.
        /// </summary>
        public static void ClearListeners()
        {
            Saved = null;
        }
        #endregion
        #region CreateSuspension
        /// <summary>
        /// Suspension letter with a single layout; it does nothing when filepath is empty. Dates,
        /// report time and the person to report to are printed as stored text, and the reference is
        /// the suspension id formatted with X.
        /// </summary>
        public static void CreateSuspension(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, Employee Employee, Suspension Suspension)
        {
            if (filepath != "")
            {
                Initialize();
                pageHeader = new PageHeader();
                pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
                string refNr = "Reference Number: " + string.Format("{0:X}", Suspension.SuspendID);

                pageFooter = new Page_Footer("Suspension Letter - Annexure S");
                addHeader(Page);
                addreferenceNumber(refNr);
                addDetail("To", Employee.FullName);
                addDetail("From", Session.CurrentUser.FullName);
                // The title goes through the paragraph helper rather than addHeading, so it is
                // left-aligned 8-point text.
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
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                }
                WriteFile();
            }
        }
        #endregion
        #region CreateRepudiation
        /// <summary>
        /// Letter accepting an employee's repudiation of their contract, built in one pass and
        /// saved to filepath. EmployeeNumber is handed to string parameters elsewhere, and a string
        /// ignores the X format, so the reference shows the number unchanged.
        /// </summary>
        public static void CreateRepudiation(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, Repudiation Repudiation, Employee Employee)
        {
            Initialize();
            pageHeader = new PageHeader();
            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            string refNr = "Reference Number: " + string.Format("{0:X}", Employee.EmployeeNumber);
            pageFooter = new Page_Footer("Termination of service");
            addHeader(Page);
            addreferenceNumber(refNr);
            addHeading("ACCEPTANCE OF REPUDIATION");
            addDetail("Date", Repudiation.RepDate);
            addDetail("Attention", Employee.FullName);
            addLine("You are kindly advised that you have not tendered your service and did not report for duty to date.  We therefore wish to formally advise you that your repudiation of your contract of employment might lead to the termination thereof.");
            addLine("Although it was observed in South African Broadcasting Corporation v CCMA & others [2002] BLLR 693 (LAC) and SACWU V Dyasi [2001] 7 BLLR 731 (LAC) that the correct position in law is that, when an employee deserts, it is the employer who brings the contract to an end by accepting the employee’s repudiation.  It was pointed out in the matter that when the Applicant forms a fixed intention not to resume employment before the employer accepted the repudiation.");
            // Bold emphasis through the styled addLine overload.
            addLine("It is the employee, and not the employer, who has terminated the contract.", XFontStyle.Bold);
            addLine("We have made several unsuccessful attempts to contact you have to date failed to report.  You are formally instructed to report for duty on or before " + Repudiation.FinalDate + " and you are herewith formally advised that you will be subjected to a disciplinary enquiry as a result of your absence.");
            addLine("Failing to report to clarify or substantiate your absence will as a consequence prevent us from considering the reasons for your absence and we wish to record that it might result in the termination of your services as mentioned above.");
            addLine("Yours faithfully,");
            addName("Management");

            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            }
            WriteFile();
        }
        #endregion
        #region CreatePDFreportCertificateOfEmployment
        /// <summary>
        /// Starts a certificate of employment with the employee's details and a history label, then
        /// hands over to DP_RequestCompleteCertificate through the RequestComplete event of a
        /// DisciplinaryProcesses query. That handler writes the history and saves the file, so
        /// nothing is saved until the event fires. No other Create call may touch the static state
        /// in between.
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
            // Extra 8-point blank before the history label.
            addLine(8);
            addLine("Disciplinary History: ");
            XPen p = new XPen(XColors.Black, 1d);
            p.DashStyle = PdfSharpCore.Drawing.XDashStyle.Solid;
            p.LineCap = XLineCap.Flat;
            // The rule is drawn 15 units above the cursor, into the spacing that addLine's two
            // blanks left below the label.
            int y = availableheight - remainingheight + topmargin - 15;
            gfx.DrawLine(p, tableft, y, availablewidth, y);
            DisciplinaryProcesses DP = new DisciplinaryProcesses(Employee);
            DP.RequestComplete += new EventHandler(DP_RequestCompleteCertificate);
            // Select starts the query; the shared document stays open until the handler runs.
            DP.Select();
        }
        #endregion
        #region CreatePDFreportDisciplinaryHistoryShortlist
        /// <summary>
        /// Same flow as the certificate, but with only the letterhead and the employee's name in
        /// the footer. The query is built from the employer, and the handler fills in the history.
        /// </summary>
        public static void CreatePDFreportDisciplinaryHistoryShortlist(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, Employee Employee)
        {
            Initialize();
            pageHeader = new PageHeader();
            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            pageFooter = new Page_Footer(Employee.Names + " " + Employee.Surname);
            addHeader(Page);

            addLine(8);

            DisciplinaryProcesses DP = new DisciplinaryProcesses(Employer);
            DP.RequestComplete += new EventHandler(DP_RequestCompleteCertificate);
            DP.Select();
        }

        /// <summary>
        /// Completes both reports above. For each employee in Session.CurrentEmployees it prints
        /// identity details and a ruled history label. It then adds an underlined section for each
        /// kind of record DP returns for that employee id. Sections with no entries are left out.
        /// Before each entry a new page starts if less than 70 units remain. A closing rule follows
        /// each employee, and the file is saved once after all of them.
        /// </summary>
        static void DP_RequestCompleteCertificate(Object sender, EventArgs e)
        {
            // The records come from the DisciplinaryProcesses object that raised the event,
            // queried per employee id.
            DisciplinaryProcesses DP = sender as DisciplinaryProcesses;
            foreach (KeyValuePair<ulong, Employee> p in Session.CurrentEmployees)
            {
                List<Contravention> cons = DP.Contraventions((ulong)p.Value.EmployeeID);
                int stdHeight = 70;
                addDetailSmall("Employee Name", p.Value.Names);
                addDetailSmall("Employee Surname", p.Value.Surname);
                addDetailSmall("Employee Number", p.Value.EmployeeNumber);
                addDetailSmall("Date Employed", p.Value.DateEmployed);
                addDetailSmall("ID Number", p.Value.IDNumber);

                XPen pen = new XPen(XColors.Black, 1d);
                pen.DashStyle = PdfSharpCore.Drawing.XDashStyle.Solid;
                pen.LineCap = XLineCap.Flat;
                addLine("Disciplinary History: ", XFontStyle.Bold);
                int y = availableheight - remainingheight + topmargin - 15;
                gfx.DrawLine(pen, tableft, y, availablewidth, y);
                if (cons.Count > 0)
                {
                    addLine("Contraventions: ", XFontStyle.Underline);
                    foreach (Contravention c in cons)
                    {
                        if (remainingheight < stdHeight)
                        {
                            AddPage();
                        }
                        addDetailSmall("Date of offence", c.ContraventionDate);
                        // Category id n is mapped to Categories[n - 1], so id 3 reads
                        // Categories[2].
                        addDetailSmall("Category of offence", ContraventionWizard.Categories[((int)c.CategoryID) - 1].Description);
                        string detail = "";
                        for (int i = 0; i < c.DetailStrings.Length; i++)
                        {
                            detail += c.DetailStrings[i] + " ";
                        }
                        addDetailSmall("Description of Offence", c.Details);
                        // The outcome uses addDetail for the wider gap that separates one entry
                        // from the next.
                        addDetail("Outcome of offence", c.ContraventionStatus);
                    }
                }


                // Both the cast above and .Value here throw InvalidOperationException when
                // EmployeeID has no value.
                List<Enquiry> enqs = DP.Enquiries(p.Value.EmployeeID.Value);
                if (enqs.Count > 0)
                {
                    addLine("Enquiries: ", XFontStyle.Underline);
                    foreach (Enquiry c in enqs)
                    {
                        if (remainingheight < stdHeight)
                        {
                            AddPage();
                        }
                        addDetailSmall("Date of offence", c.EnquiryDate);
                        addDetailSmall("Category of offence", "Enquiry");
                        // An enquiry entry shows its date, a fixed category label and its outcome.
                        addDetail("Outcome of offence", c.Outcome);
                    }
                }



                List<Suspension> susps = DP.Suspension(p.Value.EmployeeID.Value);
                if (susps.Count > 0)
                {
                    addLine("Suspensions: ", XFontStyle.Underline);
                    foreach (Suspension c in susps)
                    {
                        if (remainingheight < stdHeight)
                        {
                            AddPage();
                        }
                        addDetailSmall("Date of offence", c.StartDate);
                        string str = "Suspension";
                        string desc = "Person suspended";
                        // Pay 'P' means with pay; any other character, including a lowercase 'p',
                        // prints as without pay.
                        if (c.Pay == 'P')
                        {
                            str += " with pay";
                            desc += " with pay";
                        }
                        else
                        {
                            str += " without pay";
                            desc += " without pay";
                        }
                        addDetailSmall("Category of offence", str);
                        desc += " from " + c.StartDate + " until " + c.EndDate;
                        addDetail("Description of Offence", desc);
                    }
                }

                List<PrecautionarySuspension> pSusps = DP.PrecautionarySuspension(p.Value.EmployeeID.Value);
                if (pSusps.Count > 0)
                {
                    addLine("Precautionary Suspensions: ", XFontStyle.Underline);
                    foreach (PrecautionarySuspension c in pSusps)
                    {
                        if (remainingheight < stdHeight)
                        {
                            AddPage();
                        }
                        addDetailSmall("Date of offence", c.StartDate);
                        string desc = "Person suspended";
                        addDetailSmall("Category of offence", "Pecationary Suspension");
                        // One sentence built from the start, end and report dates and the person
                        // to report to.
                        desc += " from " + c.StartDate + " until " + c.EndDate + " pending appeal before " + c.ReportDate + " to " + c.ReportPerson;
                        addDetail("Description of Offence", desc);
                    }
                }


                List<Repudiation> reps = DP.Repudiations(p.Value.EmployeeID.Value);
                if (reps.Count > 0)
                {
                    addLine("Repudiations: ", XFontStyle.Underline);
                    foreach (Repudiation c in reps)
                    {
                        if (remainingheight < stdHeight)
                        {
                            AddPage();
                        }
                        addDetailSmall("Date of offence", c.RepDate);
                        addDetailSmall("Category of offence", "Repudiation");
                        addDetail("Description of Offence", c.Detail);
                    }
                }

                // Closing rule under this employee's block, placed 15 units above the cursor like
                // the opening one.
                y = availableheight - remainingheight + topmargin - 15;
                gfx.DrawLine(pen, tableft, y, availablewidth, y);
            }


            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            }
            // Saved listeners are notified here, after every employee, not when the Create method
            // returned.
            WriteFile();
        }
        #endregion
        #region CreatePDFreportOffenceTimeFrame
        /// <summary>
        /// Lists every employee in the time-frame result, with the category and date of each of
        /// their contraventions in it. The reference line and subtitle show the start and end dates
        /// as stored. Before an employee's block it starts a new page when under 60 units remain,
        /// and before each offence's two lines when under 40 remain.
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
            foreach (Employee emp in OT.Employees.Values)
            {
                if (remainingheight < 60)
                {
                    AddPage();
                }

                addDetailSmall("Employee Name", emp.Names);
                addDetailSmall("Employee Surname", emp.Surname);
                addDetail("Employee Number", emp.EmployeeNumber);

                List<Contravention> cons = OT.Contraventions((ulong)emp.EmployeeID);
                foreach (Contravention cont in cons)
                {
                    if(remainingheight < 40)
                    {
                        AddPage();
                    }

                    // The category description is looked up by list position id - 1, as in the
                    // history reports.
                    addDetailSmall("Offence Category", ContraventionWizard.Categories[(int)cont.CategoryID - 1].Description);
                    addDetail("Date of Offence", cont.ContraventionDate);
                }
            }
            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            }
            WriteFile();
        }
        #endregion
        #region CreatePDFreportMonthly
        /// <summary>
        /// Same layout as the time-frame report, for the contraventions in MR, titled with the name
        /// of MR.getMonth.
        /// </summary>
        public static void CreatePDFreportMonthly(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, MonthReport MR)
        {
            Initialize();
            pageHeader = new PageHeader();
            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            // MonthName returns a string, which ignores the X format, so month 4 prints as "Month:
            // April". A month outside 1 to 12 prints just "Month: ".
            string month = "Month: " + string.Format("{0:X}", MonthName(MR.getMonth));
            pageFooter = new Page_Footer("Monthly Report");
            addHeader(Page);
            addreferenceNumber(month);
            addHeading("MONTHLY REPORT", MonthName(MR.getMonth));

            foreach (Employee emp in MR.Employees.Values)
            {
                if (remainingheight < 60)
                {
                    AddPage();
                }

                addDetailSmall("Employee Name", emp.Names);
                addDetailSmall("Employee Surname", emp.Surname);
                addDetail("Employee Number", emp.EmployeeNumber);

                List<Contravention> cons = MR.Contraventions((ulong)emp.EmployeeID);
                foreach (Contravention cont in cons)
                {
                    if (remainingheight < 40)
                    {
                        AddPage();
                    }

                    addDetailSmall("Offence Category", ContraventionWizard.Categories[(int)cont.CategoryID - 1].Description);
                    addDetail("Date of Offence", cont.ContraventionDate);
                }
            }




            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            }
            WriteFile();
        }
        #endregion
        #region CreatePDFreportResolvedUnresolved
        /// <summary>
        /// History report for every employee in Session.CurrentEmployees, filtered by status. With
        /// Resolved true, only records whose status is exactly "Verified" are listed; otherwise
        /// only records with any other status, including null. The comparison is ordinal and
        /// case-sensitive, so "verified" counts as unresolved. A section label prints whenever the
        /// employee has records of that kind, even if the filter hides them all.
        /// </summary>
        public static void CreatePDFreportResolvedUnresolved(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, DisciplinaryProcesses DisciplinaryProcesses, bool Resolved = false)
        {
            Initialize();
            pageHeader = new PageHeader();
            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);

            pageFooter = new Page_Footer("Resolution of disciplinary issues");
            addHeader(Page);
            // The subtitle names the filter in use.
            addHeading("RESOLUTION OF DISCIPLINARY ISSUES", Resolved ? "Resolved" : "Unresolved");

            foreach (var empK in Session.CurrentEmployees)
            {
                Employee emp = empK.Value;
                // Records come from the DisciplinaryProcesses passed in, queried per employee id.
                List<Contravention> cons = DisciplinaryProcesses.Contraventions((ulong)emp.EmployeeID);
                int stdHeight = 70;
                addDetailSmall("Employee Name", emp.Names);
                addDetailSmall("Employee Surname", emp.Surname);
                addDetailSmall("Employee Number", emp.EmployeeNumber);
                addDetailSmall("Date Employed", emp.DateEmployed);
                addDetailSmall("ID Number", emp.IDNumber);

                XPen pen = new XPen(XColors.Black, 1d);
                pen.DashStyle = PdfSharpCore.Drawing.XDashStyle.Solid;
                pen.LineCap = XLineCap.Flat;
                addLine("Disciplinary History: ", XFontStyle.Bold);
                int y = availableheight - remainingheight + topmargin - 15;
                gfx.DrawLine(pen, tableft, y, availablewidth, y);
                if (cons.Count > 0)
                {
                    addLine("Contraventions: ", XFontStyle.Underline);
                    foreach (Contravention c in cons)
                    {
                        // The page-break check runs before the status filter, so an entry that is
                        // then hidden can still start a new page.
                        if (remainingheight < stdHeight)
                        {
                            AddPage();
                        }
                        if (Resolved)
                        {
                            if (c.ContraventionStatus == "Verified")
                            {
                                addDetailSmall("Date of offence", c.ContraventionDate);
                                addDetailSmall("Category of offence", ContraventionWizard.Categories[((int)c.CategoryID) - 1].Description);
                                string detail = "";
                                for (int i = 0; i < c.DetailStrings.Length; i++)
                                {
                                    detail += c.DetailStrings[i] + " ";
                                }
                                addDetailSmall("Description of Offence", c.Details);
                                addDetail("Outcome of offence", c.ContraventionStatus);
                            }
                        }
                        else
                        {
                            if (c.ContraventionStatus != "Verified")
                            {
                                addDetailSmall("Date of offence", c.ContraventionDate);
                                addDetailSmall("Category of offence", ContraventionWizard.Categories[((int)c.CategoryID) - 1].Description);
                                string detail = "";
                                for (int i = 0; i < c.DetailStrings.Length; i++)
                                {
                                    detail += c.DetailStrings[i] + " ";
                                }
                                addDetailSmall("Description of Offence", c.Details);
                                addDetail("Outcome of offence", c.ContraventionStatus);
                            }
                        }
                    }
                }

                List<Enquiry> enqs = DisciplinaryProcesses.Enquiries(emp.EmployeeID.Value);
                if (enqs.Count > 0)
                {
                    addLine("Enquiries: ", XFontStyle.Underline);
                    foreach (Enquiry c in enqs)
                    {
                        if (remainingheight < stdHeight)
                        {
                            AddPage();
                        }
                        if (Resolved)
                        {
                            if (c.EnquiryStatus == "Verified")
                            {
                                addDetailSmall("Date of offence", c.EnquiryDate);
                                addDetailSmall("Category of offence", "Enquiry");
                                addDetail("Outcome of offence", c.Outcome);
                            }
                        }
                        else
                        {
                            if (c.EnquiryStatus != "Verified")
                            {
                                addDetailSmall("Date of offence", c.EnquiryDate);
                                addDetailSmall("Category of offence", "Enquiry");
                                addDetail("Outcome of offence", c.Outcome);
                            }
                        }
                    }
                }



                List<Suspension> susps = DisciplinaryProcesses.Suspension(emp.EmployeeID.Value);
                if (susps.Count > 0)
                {
                    addLine("Suspensions: ", XFontStyle.Underline);
                    foreach (Suspension c in susps)
                    {
                        if (remainingheight < stdHeight)
                        {
                            AddPage();
                        }

                        if (Resolved)
                        {
                            if (c.SusStatus == "Verified")
                            {
                                addDetailSmall("Date of offence", c.StartDate);
                                string str = "Suspension";
                                string desc = "Person suspended";
                                if (c.Pay == 'P')
                                {
                                    str += " with pay";
                                    desc += " with pay";
                                }
                                else
                                {
                                    str += " without pay";
                                    desc += " without pay";
                                }
                                addDetailSmall("Category of offence", str);
                                desc += " from " + c.StartDate + " until " + c.EndDate;
                                addDetail("Description of Offence", desc);
                            }
                        }
                        else
                        {
                            if (c.SusStatus != "Verified")
                            {
                                addDetailSmall("Date of offence", c.StartDate);
                                string str = "Suspension";
                                string desc = "Person suspended";
                                if (c.Pay == 'P')
                                {
                                    str += " with pay";
                                    desc += " with pay";
                                }
                                else
                                {
                                    str += " without pay";
                                    desc += " without pay";
                                }
                                addDetailSmall("Category of offence", str);
                                desc += " from " + c.StartDate + " until " + c.EndDate;
                                addDetail("Description of Offence", desc);
                            }
                        }

                    }
                }

                List<PrecautionarySuspension> pSusps = DisciplinaryProcesses.PrecautionarySuspension(emp.EmployeeID.Value);
                if (pSusps.Count > 0)
                {
                    addLine("Precautionary Suspensions: ", XFontStyle.Underline);
                    foreach (PrecautionarySuspension c in pSusps)
                    {
                        if (remainingheight < stdHeight)
                        {
                            AddPage();
                        }

                        if (Resolved)
                        {
                            if (c.Status == "Verified")
                            {
                                addDetailSmall("Date of offence", c.StartDate);
                                string desc = "Person suspended";
                                addDetailSmall("Category of offence", "Pecationary Suspension");
                                desc += " from " + c.StartDate + " until " + c.EndDate + " pending appeal before " + c.ReportDate + " to " + c.ReportPerson;
                                addDetail("Description of Offence", desc);
                            }
                        }
                        else
                        {
                            if (c.Status != "Verified")
                            {
                                addDetailSmall("Date of offence", c.StartDate);
                                string desc = "Person suspended";
                                addDetailSmall("Category of offence", "Pecationary Suspension");
                                desc += " from " + c.StartDate + " until " + c.EndDate + " pending appeal before " + c.ReportDate + " to " + c.ReportPerson;
                                addDetail("Description of Offence", desc);
                            }
                        }
                    }
                }


                List<Repudiation> reps = DisciplinaryProcesses.Repudiations(emp.EmployeeID.Value);
                if (reps.Count > 0)
                {
                    addLine("Repudiations: ", XFontStyle.Underline);
                    foreach (Repudiation c in reps)
                    {
                        if (remainingheight < stdHeight)
                        {
                            AddPage();
                        }
                        if (Resolved)
                        {
                            if (c.RepStatus == "Verified")
                            {
                                addDetailSmall("Date of offence", c.RepDate);
                                addDetailSmall("Category of offence", "Repudiation");
                                addDetail("Description of Offence", c.Detail);
                            }
                        }
                        else
                        {
                            if (c.RepStatus != "Verified")
                            {
                                addDetailSmall("Date of offence", c.RepDate);
                                addDetailSmall("Category of offence", "Repudiation");
                                addDetail("Description of Offence", c.Detail);
                            }
                        }
                    }
                }

                y = availableheight - remainingheight + topmargin - 15;
                gfx.DrawLine(pen, tableft, y, availablewidth, y);
            }
            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            }
            WriteFile();
        }
        #endregion
        #region CreatePDFreportDisciplinaryProcesses
        /// <summary>
        /// Offences grouped by category. For each category in DP.OffencesPerCategory it lists every
        /// matching contravention of every employee in DP and prints the category total. It then
        /// draws a small pie of each category's share on a new page. When
        /// DP.ContraventionsPerOffence is empty, nothing is listed and the pie has no slices.
        /// </summary>
        public static void CreatePDFreportDisciplinaryProcesses(Employer Employer, EmployerAddress Address, EmployerContact Contact, string ImagePath, DisciplinaryProcesses DP, string Description)
        {
            Initialize();

            SizePie sp = SizePie.small;
            pageHeader = new PageHeader();
            pageHeader.ValidateInfo(Employer, Contact, Address, ImagePath);
            pageFooter = new Page_Footer("Offences per Category");
            addHeader(Page);
            addHeading("OFFENCES PER CATEGORY", Description);

            Dictionary<string, double> vals = new Dictionary<string, double>();

            if (DP.ContraventionsPerOffence.Count > 0)
            {
                int totalAmount = 0;
                foreach (KeyValuePair<string, int> p in DP.OffencesPerCategory)
                {
                    totalAmount += p.Value;

                    addLine("Offence category: " + p.Key, XFontStyle.Underline);


                    // Finds the category id by matching the description text against
                    // CategoryDictionary. The first match wins, and ID stays 0 when none matches.
                    ulong ID = 0;
                    foreach (KeyValuePair<ulong, Category> cat in ContraventionWizard.CategoryDictionary)
                    {
                        if (p.Key == cat.Value.Description)
                        {
                            ID = (ulong)cat.Value.CategoryID;
                            break;
                        }
                    }

                    foreach (KeyValuePair<ulong, Employee> kp in DP.Employees)
                    {
                        List<Contravention> cons = DP.EmployeeContraventionsPerCategory(kp.Key, ID);
                        if (cons.Count > 0)
                        {
                            foreach (Contravention cont in cons)
                            {
                                // Each line shows the date and offence as the label, then the
                                // employee number and full name as the value.
                                addDetailSmall(cont.ContraventionDate + " [" + ContraventionWizard.Offences[cont.OffenceID.Value].Description + "]", kp.Value.EmployeeNumber + " " + kp.Value.FullName);
                            }
                        }

                    }

                    addDetail("Total amount of offences", p.Value.ToString());

                }
                // A second pass is needed because totalAmount is only complete after the first;
                // counts of 3 and 1 give 75 and 25 percent.
                foreach (KeyValuePair<string, int> p in DP.OffencesPerCategory)
                {
                    double val = ((double)p.Value / (double)totalAmount) * 100;
                    vals.Add(p.Key, val);
                }


            }

            // The chart starts on a fresh page below its letterhead.
            AddPage();
            DrawPie(vals, sp, "Total Offences per Category");

            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            }
            WriteFile();
        }
        #endregion
        #region CreateTermination
        /// <summary>
        /// Termination letter that treats the employee's failure to report as desertion. The report
        /// and notification dates are printed as stored text, and the reference shows the employee
        /// number unchanged, as in CreateRepudiation.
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
            addLine("You are kindly advised that you have not reported on " + terminationOfService.ReportDate + " as instructed in a letter dated " + terminationOfService.NotificationDate + " sent via registered post." +
                "  In the letter we have communicated the fact that it is our view that you have formed a fixed intension not return to the workplace. We therefore wish to formally advise you that your repudiation of your contract of employment led to the termination of your contract of employment.");
            addLine("Since your action has been classified as desertion, you are advised that we are bringing your contract of employment to an end by accepting your repudiation thereof.  Your actions / inaction is sufficient to accept that you have formed a fixed intention not to resume employment before the employer accepted the repudiation.");
            addLine("It is therefore you, and not the employer, who has terminated the contract.", XFontStyle.Bold);
            addLine("You are now invited to collect your certificate of service and UI-19; we must advise that your UI-19 will reflect that you have absconded (13) as reason for termination of service.");
            addLine("Yours faithfully,");
            addName("Management");

            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            }
            WriteFile();
        }
        #endregion
        #region CreatePrecautionarySuspension
        /// <summary>
        /// Letter inviting the employee to make representations before a precautionary suspension.
        /// It names the incident details, the offence from Contravention, and the date and person
        /// for the reply.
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
            addLine(ContraventionWizard.Offences[Contravention.OffenceID.Value].Description);
            addLine("You are herewith formally invited to make representation by " + PS.ReportDate + " as to why the employer should not suspend you from the workplace.  You have the right to be represented by a fellow employee or trade union representative in filing your representation as referred to above.");
            addLine("You are required to file your representation for consideration on the date referred to above with " + PS.ReportPerson + ".");
            addWriteName("Recieved by", "Date");
            addWriteName("Witness (1)", "Date");
            addWriteName("Witness (2)", "Date");
            addWriteName("Date");

            if (!Directory.Exists(Path.GetDirectoryName(filepath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            }
            WriteFile();
        }
        #endregion
        #endregion
    }
}
