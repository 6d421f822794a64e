/*
 * Accepts input only in the form of fast bursts of characters such as a barcode scanner sends. The
 * box is read-only, and WndProc intercepts each character message. Letters and digits are buffered
 * and then swallowed. When Enter or newline arrives, the timing and length are checked and the
 * buffered string is matched against the regex. A match becomes Text; otherwise a message box in
 * the chosen language reports the code.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Calrebex.Controls
{
    public class TextBoxScan : TextBox
    {
        /// <summary>
        /// _dt0 holds the time of the previous character and _dt1 the current one.
        /// </summary>
        private DateTime _dt0 = DateTime.Now;
        private DateTime _dt1 = DateTime.Now;
        /// <summary>
        /// Number of valid characters currently in buf.
        /// </summary>
        private int cnt = 0;
        private char[] buf = new char[64];
        /// <summary>
        /// Default pattern allows 10–20 ASCII letters or digits; it can be replaced through
        /// SetRegString.
        /// </summary>
        private string m_regstr = @"^[0-9A-Za-z]{10,20}$";
        private int m_language = 0;//0-Chinese  1-English
        public TextBoxScan()
        {
            this.ReadOnly = true;
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x102://WM_CHAR
                    char keyChar = (char)(int)m.WParam;
                    // The first character of a burst gets a gap of zero.
                    if (cnt == 0) _dt0 = DateTime.Now;

                    _dt1 = DateTime.Now;
                    TimeSpan ts = _dt1.Subtract(_dt0);
                    // A pause over 380 ms or a count above 60 discards what was buffered and
                    // starts afresh.
                    if (ts.TotalMilliseconds > 380 || cnt > 60)
                    {
                        cnt = 0;
                        Array.Clear(buf, 0, buf.Length);
                    }
                    _dt0 = DateTime.Now;


                    if (keyChar == '\r' || keyChar == '\n')
                    {
                        // ts is only the gap before Enter. Example: 12 characters, then Enter 30
                        // ms later, gives 30 ≤ 600 and is accepted.
                        if (ts.TotalMilliseconds <= cnt * 50 && cnt >= 5 && cnt <= 60)
                        {
                            string rs = new string(buf, 0, cnt);

                            if (Check(rs)) this.Text = rs;
                            else
                            {
                                if (m_language == 0) MessageBox.Show(rs + ",输入的条码不合法！");
                                else MessageBox.Show(rs + ",The barcode you entered is illegal！");
                            }
                        }

                        cnt = 0;
                        Array.Clear(buf, 0, buf.Length);
                    }
                    else
                    {
                        // Char.IsLetter also admits non-ASCII letters, which the default pattern
                        // then rejects.
                        if (Char.IsDigit(keyChar) || Char.IsLetter(keyChar))
                            buf[cnt++] = keyChar;
                        else
                        {
                            cnt = 0;
                            Array.Clear(buf, 0, buf.Length);
                        }
                        // Skipping base.WndProc keeps the character out of the box.
                        return;
                    }
                    break;
                default:

                    break;
            }
            base.WndProc(ref m);
        }

        private bool Check(string barcode)
        {
            // The pattern is compiled on each check, so a new one from SetRegString applies to the
            // next scan; an invalid pattern throws here.
            Regex regex = new Regex(m_regstr);
            return regex.IsMatch(barcode);
        }

        public void SetRegString(string reg)
        {
            m_regstr = reg;
        }

        /// <summary>
        /// Any value other than 0 or 1 returns false and leaves the language unchanged.
        /// </summary>
        public bool SetLanguage(int language)
        {
            switch (language)
            {
                case 0:
                    m_language = language;
                    break;
                case 1:
                    m_language = language;
                    break;
                default:
                    return false;
            }

            return true;
        }
    }
}
