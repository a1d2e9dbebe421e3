/*
 * A Windows Forms wizard that either installs or uninstalls an application, depending on a flag
 * passed to the constructor. The constructor only builds the controls. The Load event reads a
 * manifest through BootstrapperEngine, using the path of the running executable, and fills the
 * header from it. In install mode it also loads an optional license text and an icon from the
 * executable's directory. The install flow moves between a license page and a path page through
 * currentPage and hasLicense, and UpdateLayout works out which panels, step labels and footer
 * buttons to show from those two fields. The action button passes the manifest to the engine and
 * closes the form on success; any failure during loading shows a message and closes the form
 * instead.
 */
using LorneZo.Bootstrapper.Services;
using LorneZo.Core.Models;
using Resources;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LorneZo.Bootstrapper.Views
{
    /// <summary>
    /// 설치/제거 설정을 담당하는 메인 화면입니다.
    /// </summary>
    public sealed class MainForm : Form
    {
        /// <summary>
        /// Fixed at construction. It decides which manifest field gets filled and which branch
        /// OnInstallClick and UpdateLayout take.
        /// </summary>
        private readonly bool isUninstallMode;
        /// <summary>
        /// One engine serves both manifest loading in OnFormLoad and the install or uninstall call
        /// in OnInstallClick.
        /// </summary>
        private readonly BootstrapperEngine engine = new BootstrapperEngine();
        /// <summary>
        /// In install mode the text here when the action button is clicked becomes the target
        /// directory. In uninstall mode it only displays the manifest's InstallLocation and is
        /// disabled.
        /// </summary>
        private readonly TextBox txt경로 = new TextBox();
        private readonly Button btn찾기 = new Button();
        private readonly Button btn이전 = new Button();
        /// <summary>
        /// While the license page is shown, its Enabled state follows chk동의.
        /// OnLicenseCheckedChanged and UpdateLayout keep the two in step.
        /// </summary>
        private readonly Button btn다음 = new Button();
        /// <summary>
        /// Serves both modes through one click handler. In uninstall mode its text is replaced with
        /// the uninstall action.
        /// </summary>
        private readonly Button btn설치 = new Button();
        private readonly Label lbl체험판 = new Label();
        private readonly Label lbl제품명 = new Label();
        private readonly Label lbl배포사 = new Label();
        private readonly Label lbl버전 = new Label();
        private readonly Label lbl약관단계 = new Label();
        private readonly Label lbl경로단계 = new Label();
        private readonly Label lbl시작제목 = new Label();
        private readonly Label lbl시작내용 = new Label();
        private readonly Label lbl경로안내 = new Label();
        private readonly Label lbl약관설명 = new Label();
        private readonly RichTextBox txt약관 = new RichTextBox();
        private readonly CheckBox chk동의 = new CheckBox();
        private readonly Label lbl경로설명 = new Label();
        private readonly PictureBox pic아이콘 = new PictureBox();
        /// <summary>
        /// pnl약관 and pnl경로 sit at the same location, (24, 214), inside pageInner, so only one of
        /// them may be visible at a time.
        /// </summary>
        private readonly Panel pnl약관 = new Panel();
        private readonly Panel pnl경로 = new Panel();
        /// <summary>
        /// Only one of these two manifests is set, depending on isUninstallMode; the other stays
        /// null.
        /// </summary>
        private InstallerPackageManifest installerManifest;
        private InstalledApplicationManifest installedManifest;
        /// <summary>
        /// Defaults to License, the first enum member, until LoadInstallMode picks the starting
        /// page. It only matters in install mode.
        /// </summary>
        private WizardPage currentPage;
        /// <summary>
        /// Set only by ApplyLicense, and true only after a license file has loaded.
        /// </summary>
        private bool hasLicense;

        /// <summary>
        /// 화면 페이지 종류입니다.
        /// </summary>
        private enum WizardPage
        {
            /// <summary>
            /// 라이선스 페이지입니다.
            /// </summary>
            License,

            /// <summary>
            /// 경로 페이지입니다.
            /// </summary>
            Path,
        }

        /// <summary>
        /// <see cref="MainForm"/> 인스턴스를 생성합니다.
        /// </summary>
        /// <param name="isUninstallMode">제거 모드인지 여부입니다.</param>
        public MainForm(bool isUninstallMode)
        {
            this.isUninstallMode = isUninstallMode;
            // Loading the manifest is deferred to the Load event, so a failure can be reported in
            // a message box owned by this form and the form can then be closed.
            this.InitializeComponents();
            this.Load += this.OnFormLoad;
        }

        /// <summary>
        /// 폼 로드 완료 시 실행입니다.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            // The missing-manifest exceptions below and a FileNotFoundException from ApplyLicense
            // all land in this catch.
            try
            {
                // The executable path is passed on. The license and icon files are looked up in
                // its directory.
                var executablePath = Application.ExecutablePath;
                if (this.isUninstallMode)
                {
                    this.LoadUninstallMode(executablePath);
                }
                else
                {
                    this.LoadInstallMode(executablePath);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, StringTable.MessageBoxTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Closing here means the user never sees a half-filled wizard after a loading
                // failure.
                this.Close();
            }
        }

        /// <summary>
        /// 제거 모드 화면을 로드합니다.
        /// </summary>
        private void LoadUninstallMode(string executablePath)
        {
            // A null result is treated as a missing manifest and turned into an exception, which
            // OnFormLoad catches.
            this.installedManifest = this.engine.LoadInstalledManifest(executablePath);
            if (this.installedManifest == null)
            {
                throw new InvalidOperationException(StringTable.UninstallManifestMissing());
            }

            // In uninstall mode the title is prefix plus name; install mode uses name plus suffix.
            this.Text = StringTable.WindowTitleUninstall() + this.installedManifest.ApplicationName;
            this.lbl제품명.Text = StringTable.WindowTitleUninstall() + this.installedManifest.ApplicationName;
            this.lbl배포사.Text = this.installedManifest.PublisherName;
            this.lbl버전.Text = StringTable.VersionPrefix() + this.installedManifest.Version;
            // There is only one screen in uninstall mode, so the trial banner and both step labels
            // are hidden.
            this.lbl체험판.Visible = false;
            this.lbl약관단계.Visible = false;
            this.lbl경로단계.Visible = false;
            this.lbl시작제목.Text = StringTable.UninstallEntryTitle();
            this.lbl시작내용.Text = StringTable.UninstallEntryBody();
            // The path is shown but disabled, because the uninstall call uses the manifest itself
            // rather than this text box.
            this.txt경로.Text = this.installedManifest.InstallLocation;
            this.txt경로.Enabled = false;
            this.btn찾기.Visible = false;
            this.btn이전.Visible = false;
            this.btn다음.Visible = false;
            // The same button runs the uninstall; OnInstallClick branches on isUninstallMode.
            this.btn설치.Text = StringTable.UninstallAction();
            this.btn설치.Visible = true;
            this.btn설치.Enabled = true;
            this.lbl경로안내.Text = StringTable.UninstallPathHint();
            // Uninstall mode sets panel visibility directly here instead of calling UpdateLayout.
            this.pnl약관.Visible = false;
            this.pnl경로.Visible = true;
        }

        /// <summary>
        /// 설치 모드 화면을 로드합니다.
        /// </summary>
        private void LoadInstallMode(string executablePath)
        {
            // Like the uninstall path, a null manifest becomes an exception that ends in
            // OnFormLoad's catch.
            this.installerManifest = this.engine.LoadInstallerManifest(executablePath);
            if (this.installerManifest == null)
            {
                throw new InvalidOperationException(StringTable.InstallerManifestMissing());
            }

            this.Text = this.installerManifest.ApplicationName + StringTable.WindowTitleInstall();
            this.lbl제품명.Text = this.installerManifest.ApplicationName;
            this.lbl배포사.Text = this.installerManifest.PublisherName;
            this.lbl버전.Text = StringTable.VersionPrefix() + this.installerManifest.Version;
            // The default directory may contain %NAME% tokens. For example, "%ProgramFiles%\App"
            // expands to the real Program Files path, while unknown variables are left as written.
            this.txt경로.Text = Environment.ExpandEnvironmentVariables(this.installerManifest.DefaultInstallDirectory);
            this.lbl체험판.Visible = this.installerManifest.IsTrialBuild;
            this.lbl체험판.Text = this.installerManifest.TrialBannerText;
            // ApplyLicense must run before currentPage is chosen, because it sets hasLicense. If
            // the named license file is missing, its exception ends loading.
            this.ApplyLicense(executablePath, this.installerManifest);
            // Icon failures are swallowed inside ApplyIcon, so this call never stops loading.
            this.ApplyIcon(executablePath, this.installerManifest);
            // Without a license the wizard starts directly on the path page.
            this.currentPage = this.hasLicense ? WizardPage.License : WizardPage.Path;
            // Applies visibility, texts and button states for the chosen page.
            this.UpdateLayout();
        }

        /// <summary>
        /// 화면 컴포넌트를 초기화합니다.
        /// </summary>
        private void InitializeComponents()
        {
            this.Width = 720;
            this.Height = 640;
            // Child controls below are placed at fixed pixel positions. pageInner's AutoScroll
            // lets them stay reachable when the window is shrunk toward this minimum.
            this.MinimumSize = new Size(720, 560);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.White;
            this.Font = new Font(StringTable.FontNameBody(), 9F);

            // The header blue is the same colour used for the active step label and the primary
            // buttons.
            var headerPanel = new Panel { Dock = DockStyle.Top, Height = 110, BackColor = Color.FromArgb(15, 102, 199) };
            this.pic아이콘.Location = new Point(24, 20);
            this.pic아이콘.Size = new Size(72, 72);
            this.pic아이콘.SizeMode = PictureBoxSizeMode.Zoom;
            this.pic아이콘.BackColor = Color.White;

            this.lbl제품명.AutoSize = true;
            this.lbl제품명.Location = new Point(120, 18);
            this.lbl제품명.Font = new Font(StringTable.FontNameTitle(), 16F);
            this.lbl제품명.ForeColor = Color.White;

            this.lbl배포사.AutoSize = true;
            this.lbl배포사.Location = new Point(122, 52);
            this.lbl배포사.Font = new Font(StringTable.FontNameBody(), 10F);
            this.lbl배포사.ForeColor = Color.FromArgb(230, 240, 250);

            this.lbl버전.AutoSize = true;
            this.lbl버전.Location = new Point(122, 74);
            this.lbl버전.ForeColor = Color.FromArgb(230, 240, 250);

            headerPanel.Controls.Add(this.pic아이콘);
            headerPanel.Controls.Add(this.lbl제품명);
            headerPanel.Controls.Add(this.lbl배포사);
            headerPanel.Controls.Add(this.lbl버전);

            // bodyPanel gives a 24-pixel margin, pageSurface is the white card inside it, and
            // pageInner holds the absolutely positioned page controls.
            var bodyPanel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(24), BackColor = Color.FromArgb(243, 247, 252) };
            var pageSurface = new Panel { Dock = DockStyle.Fill, BackColor = Color.White, Padding = new Padding(0) };
            var pageInner = new Panel { Dock = DockStyle.Fill, BackColor = Color.White, AutoScroll = true };

            this.lbl체험판.AutoSize = false;
            this.lbl체험판.Width = 624;
            this.lbl체험판.Height = 44;
            this.lbl체험판.Location = new Point(24, 18);
            this.lbl체험판.BackColor = Color.FromArgb(235, 244, 255);
            this.lbl체험판.ForeColor = Color.FromArgb(15, 102, 199);
            this.lbl체험판.Padding = new Padding(12, 11, 12, 11);

            this.lbl약관단계.AutoSize = false;
            this.lbl약관단계.Width = 150;
            this.lbl약관단계.Height = 34;
            // The two step labels sit side by side at x = 24 and x = 182. UpdateLayout moves
            // lbl경로단계 to 24 when there is no license step.
            this.lbl약관단계.Location = new Point(24, 78);
            this.lbl약관단계.TextAlign = ContentAlignment.MiddleCenter;
            this.lbl약관단계.Font = new Font(StringTable.FontNameTitle(), 9.5F);
            this.lbl약관단계.Text = StringTable.StepLicense();
            this.lbl약관단계.BorderStyle = BorderStyle.FixedSingle;

            this.lbl경로단계.AutoSize = false;
            this.lbl경로단계.Width = 170;
            this.lbl경로단계.Height = 34;
            this.lbl경로단계.Location = new Point(182, 78);
            this.lbl경로단계.TextAlign = ContentAlignment.MiddleCenter;
            this.lbl경로단계.Font = new Font(StringTable.FontNameTitle(), 9.5F);
            this.lbl경로단계.Text = StringTable.StepPath();
            this.lbl경로단계.BorderStyle = BorderStyle.FixedSingle;

            this.lbl시작제목.AutoSize = true;
            this.lbl시작제목.Location = new Point(24, 132);
            this.lbl시작제목.Font = new Font(StringTable.FontNameTitle(), 16F);
            this.lbl시작제목.ForeColor = Color.FromArgb(24, 39, 75);

            this.lbl시작내용.AutoSize = false;
            this.lbl시작내용.Width = 624;
            this.lbl시작내용.Height = 40;
            this.lbl시작내용.Location = new Point(24, 166);
            this.lbl시작내용.ForeColor = Color.FromArgb(92, 106, 130);

            // Shares its location with pnl경로; UpdateLayout shows one or the other.
            this.pnl약관.Location = new Point(24, 214);
            this.pnl약관.Size = new Size(624, 252);
            this.pnl약관.BackColor = Color.FromArgb(249, 251, 254);
            this.lbl약관설명.Text = StringTable.LicenseSectionTitle();
            this.lbl약관설명.AutoSize = true;
            this.lbl약관설명.Font = new Font(StringTable.FontNameTitle(), 10F);
            this.lbl약관설명.Location = new Point(16, 14);
            this.txt약관.Location = new Point(16, 44);
            this.txt약관.Size = new Size(590, 160);
            this.txt약관.ReadOnly = true;
            this.txt약관.BackColor = Color.White;
            this.txt약관.BorderStyle = BorderStyle.FixedSingle;

            this.chk동의.Text = StringTable.AgreeAll();
            this.chk동의.AutoSize = true;
            this.chk동의.Location = new Point(16, 212);
            // Keeps the Next button in step with the agreement checkbox.
            this.chk동의.CheckedChanged += this.OnLicenseCheckedChanged;

            this.pnl약관.Controls.Add(this.lbl약관설명);
            this.pnl약관.Controls.Add(this.txt약관);
            this.pnl약관.Controls.Add(this.chk동의);

            // Shorter than pnl약관 but at the same origin, so only visibility decides which panel
            // the user sees.
            this.pnl경로.Location = new Point(24, 214);
            this.pnl경로.Size = new Size(624, 170);
            this.pnl경로.BackColor = Color.FromArgb(249, 251, 254);
            this.lbl경로설명.Text = StringTable.InstallPathLabel();
            this.lbl경로설명.AutoSize = true;
            this.lbl경로설명.Font = new Font(StringTable.FontNameTitle(), 10F);
            this.lbl경로설명.Location = new Point(16, 18);
            this.txt경로.Location = new Point(16, 50);
            this.txt경로.Width = 460;
            this.btn찾기.Text = StringTable.Browse();
            this.btn찾기.Width = 110;
            this.btn찾기.Height = 28;
            this.btn찾기.Location = new Point(494, 48);
            // Opens a folder picker that starts at the current text.
            this.btn찾기.Click += this.OnBrowseClick;

            this.lbl경로안내.AutoSize = false;
            this.lbl경로안내.Width = 588;
            this.lbl경로안내.Height = 60;
            this.lbl경로안내.Location = new Point(16, 92);
            this.lbl경로안내.ForeColor = Color.FromArgb(70, 70, 70);
            this.lbl경로안내.Text = StringTable.InstallPathHint();

            this.pnl경로.Controls.Add(this.lbl경로설명);
            this.pnl경로.Controls.Add(this.txt경로);
            this.pnl경로.Controls.Add(this.btn찾기);
            this.pnl경로.Controls.Add(this.lbl경로안내);

            var footerPanel = new Panel { Dock = DockStyle.Bottom, Height = 72, BackColor = Color.White };
            var footerButtons = new FlowLayoutPanel
            {
                Dock = DockStyle.Right,
                Width = 360,
                FlowDirection = FlowDirection.RightToLeft,
                WrapContents = false,
                Padding = new Padding(0, 18, 18, 0),
                BackColor = Color.White,
            };
            // A 1-pixel strip that draws the divider line above the footer buttons.
            var footerTop = new Panel { Dock = DockStyle.Top, Height = 1, BackColor = Color.FromArgb(222, 230, 240) };

            this.btn이전.Text = StringTable.Back();
            this.btn이전.Width = 100;
            this.btn이전.Height = 36;
            this.btn이전.FlatStyle = FlatStyle.Flat;
            this.btn이전.BackColor = Color.White;
            this.btn이전.ForeColor = Color.FromArgb(24, 39, 75);
            this.btn이전.Margin = new Padding(10, 0, 0, 0);
            this.btn이전.Click += this.OnBackClick;

            this.btn다음.Text = StringTable.Next();
            this.btn다음.Width = 100;
            this.btn다음.Height = 36;
            this.btn다음.BackColor = Color.FromArgb(15, 102, 199);
            this.btn다음.ForeColor = Color.White;
            this.btn다음.FlatStyle = FlatStyle.Flat;
            this.btn다음.Margin = new Padding(10, 0, 0, 0);
            this.btn다음.Click += this.OnNextClick;

            this.btn설치.Text = StringTable.Install();
            this.btn설치.Width = 110;
            this.btn설치.Height = 36;
            this.btn설치.BackColor = Color.FromArgb(15, 102, 199);
            this.btn설치.ForeColor = Color.White;
            this.btn설치.FlatStyle = FlatStyle.Flat;
            this.btn설치.Margin = new Padding(10, 0, 0, 0);
            this.btn설치.Click += this.OnInstallClick;

            footerPanel.Controls.Add(footerTop);
            // The footer flows right to left, so the first button added sits rightmost. btn설치 is
            // on the far right, btn다음 next to it, and btn이전 leftmost.
            footerButtons.Controls.Add(this.btn설치);
            footerButtons.Controls.Add(this.btn다음);
            footerButtons.Controls.Add(this.btn이전);
            footerPanel.Controls.Add(footerButtons);

            pageInner.Controls.Add(this.lbl체험판);
            pageInner.Controls.Add(this.lbl약관단계);
            pageInner.Controls.Add(this.lbl경로단계);
            pageInner.Controls.Add(this.lbl시작제목);
            pageInner.Controls.Add(this.lbl시작내용);
            pageInner.Controls.Add(this.pnl약관);
            pageInner.Controls.Add(this.pnl경로);
            // The Fill panel is added before the Bottom-docked footer. WinForms docks controls in
            // reverse z-order, so the footer takes its strip first and pageInner fills the rest.
            pageSurface.Controls.Add(pageInner);
            pageSurface.Controls.Add(footerPanel);
            bodyPanel.Controls.Add(pageSurface);
            // For the same reason, bodyPanel (Fill) goes in before headerPanel (Top), and the
            // header keeps its 110 pixels.
            this.Controls.Add(bodyPanel);
            this.Controls.Add(headerPanel);
        }

        /// <summary>
        /// 아이콘 이미지를 로드합니다.
        /// </summary>
        private void ApplyIcon(string executablePath, InstallerPackageManifest manifest)
        {
            // With no icon name the form keeps its default icon and an empty picture box.
            if (string.IsNullOrWhiteSpace(manifest.IconFileName))
            {
                return;
            }

            // If GetDirectoryName returns null, Combine receives an empty directory, and the
            // result is just the file name.
            var fullPath = Path.Combine(Path.GetDirectoryName(executablePath) ?? string.Empty, manifest.IconFileName);
            if (!File.Exists(fullPath))
            {
                return;
            }

            try
            {
                var icon = new Icon(fullPath);
                this.Icon = icon;
                // The picture box needs an Image, so the icon is converted to a bitmap.
                this.pic아이콘.Image = icon.ToBitmap();
            }
            catch
            {
                // 아이콘 로딩 실패는 UI 시작을 막지 않음.
            }
        }

        /// <summary>
        /// 라이선스 파일 내용을 로드합니다.
        /// </summary>
        private void ApplyLicense(string executablePath, InstallerPackageManifest manifest)
        {
            // State is reset first, so every early return leaves hasLicense false, the box
            // unchecked and no old text in the viewer.
            this.hasLicense = false;
            this.chk동의.Checked = false;
            this.txt약관.Clear();

            // No license named means no license page: the return keeps hasLicense false.
            if (manifest == null || string.IsNullOrWhiteSpace(manifest.LicenseAgreementFileName))
            {
                return;
            }

            var licensePath = Path.Combine(Path.GetDirectoryName(executablePath) ?? string.Empty, manifest.LicenseAgreementFileName);
            if (!File.Exists(licensePath))
            {
                // Unlike a missing icon, a missing license file that the manifest names stops
                // loading. The exception carries the full path and reaches OnFormLoad, which
                // closes the form.
                throw new FileNotFoundException(StringTable.LicenseFileMissing(), licensePath);
            }

            var extension = Path.GetExtension(licensePath) ?? string.Empty;
            // The extension is compared with StringTable.RtfExtension() ignoring case, so names
            // that differ only in letter case still load as rich text. Every other extension is
            // read as plain text.
            if (string.Equals(extension, StringTable.RtfExtension(), StringComparison.OrdinalIgnoreCase))
            {
                this.txt약관.LoadFile(licensePath, RichTextBoxStreamType.RichText);
            }
            else
            {
                this.txt약관.Text = File.ReadAllText(licensePath);
            }

            // Reached only after the text loaded without throwing.
            this.hasLicense = true;
        }

        /// <summary>
        /// 페이지 상태에 맞춰 UI를 갱신합니다.
        /// </summary>
        private void UpdateLayout()
        {
            // In uninstall mode only the step styles are touched; panels and buttons were set by
            // LoadUninstallMode.
            if (this.isUninstallMode)
            {
                SetStepStyle(this.lbl약관단계, false, false);
                SetStepStyle(this.lbl경로단계, true, false);
                return;
            }

            // Worked cases: hasLicense false gives showLicense false and showPath true on either
            // page. hasLicense true with License gives the license panel only. hasLicense true
            // with Path gives the path panel only. Install mode therefore shows exactly one panel.
            var showLicense = this.hasLicense && this.currentPage == WizardPage.License;
            var showPath = !this.hasLicense || this.currentPage == WizardPage.Path;

            this.pnl약관.Visible = showLicense;
            this.pnl경로.Visible = showPath;
            this.lbl약관단계.Visible = this.hasLicense;
            // Without a license step, the path step moves into the license step's slot at x = 24.
            this.lbl경로단계.Left = this.hasLicense ? 182 : 24;
            // When it is the only step, the label reads as the install step rather than the path
            // step.
            this.lbl경로단계.Text = this.hasLicense ? StringTable.StepPath() : StringTable.StepInstall();

            if (showLicense)
            {
                this.lbl시작제목.Text = StringTable.StartTitleLicense();
                this.lbl시작내용.Text = StringTable.StartBodyLicense();
                this.btn이전.Visible = false;
                this.btn다음.Visible = true;
                // Next starts in the checkbox's current state, so returning with Back to an
                // already checked box leaves Next enabled.
                this.btn다음.Enabled = this.chk동의.Checked;
                this.btn설치.Visible = false;
            }
            else
            {
                this.lbl시작제목.Text = StringTable.StartTitleInstaller();
                this.lbl시작내용.Text = StringTable.StartBodyInstaller();
                // Back is offered only when there is a license page to return to.
                this.btn이전.Visible = this.hasLicense;
                this.btn다음.Visible = false;
                this.btn설치.Visible = true;
                this.btn설치.Enabled = true;
            }

            // The license step is highlighted only on its own page and hidden when there is no
            // license. For example, hasLicense true on Path gives (false, false), a visible white
            // label.
            SetStepStyle(this.lbl약관단계, this.hasLicense && showLicense, !this.hasLicense);
            SetStepStyle(this.lbl경로단계, showPath, false);
        }

        /// <summary>
        /// 단계 표시 UI를 스타일링합니다.
        /// </summary>
        private static void SetStepStyle(Label label, bool isActive, bool isHidden)
        {
            // isHidden wins over isActive: a hidden label keeps whatever colours it had.
            if (isHidden)
            {
                label.Visible = false;
                return;
            }

            label.Visible = true;
            // Active steps use the header blue with white text; inactive steps are white with dark
            // text.
            label.BackColor = isActive ? Color.FromArgb(15, 102, 199) : Color.White;
            label.ForeColor = isActive ? Color.White : Color.FromArgb(24, 39, 75);
            label.BorderStyle = BorderStyle.FixedSingle;
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                // If the dialog is cancelled, the text box keeps its previous value.
                dialog.SelectedPath = this.txt경로.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.txt경로.Text = dialog.SelectedPath;
                }
            }
        }

        private void OnLicenseCheckedChanged(object sender, EventArgs e)
        {
            // Only the license page has a Next button whose state depends on the checkbox.
            if (this.currentPage == WizardPage.License)
            {
                this.btn다음.Enabled = this.chk동의.Checked;
            }
        }

        private void OnBackClick(object sender, EventArgs e)
        {
            // Without a license there is no earlier page, so Back does nothing.
            if (!this.hasLicense)
            {
                return;
            }

            this.currentPage = WizardPage.License;
            this.UpdateLayout();
        }

        private void OnNextClick(object sender, EventArgs e)
        {
            // Leaving the license page requires the box to be checked; when there is no license
            // the check is skipped.
            if (this.hasLicense && !this.chk동의.Checked)
            {
                MessageBox.Show(this, StringTable.AgreementRequired(), StringTable.MessageBoxTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            this.currentPage = WizardPage.Path;
            this.UpdateLayout();
        }

        private void OnInstallClick(object sender, EventArgs e)
        {
            try
            {
                // The whole form is disabled while the synchronous engine call runs, so no second
                // click or edit can start another run.
                this.Enabled = false;
                if (this.isUninstallMode)
                {
                    // Uninstall takes its target from installedManifest; txt경로 is not consulted.
                    this.engine.Uninstall(Application.ExecutablePath, this.installedManifest);
                    MessageBox.Show(this, StringTable.UninstallComplete(), StringTable.MessageBoxTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Mono ignores Close on a disabled form, so the form is enabled again first.
                    this.Enabled = true;
                    this.Close();
                    return;
                }

                // The path is passed as typed or browsed, with no checks in this method; any error
                // the engine raises goes to the catch below.
                this.engine.Install(Application.ExecutablePath, this.installerManifest, this.txt경로.Text);
                MessageBox.Show(this, StringTable.InstallComplete(), StringTable.MessageBoxTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Enabled = true;
                this.Close();
            }
            catch (Exception exception)
            {
                // The engine's exception message is shown as-is to the user.
                MessageBox.Show(this, exception.Message, StringTable.MessageBoxTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On failure the form stays open, so the user can fix the path and retry.
                this.Enabled = true;
            }
        }
    }
}
