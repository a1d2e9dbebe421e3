/*
 * Returns fixed strings: the Korean texts and fonts of the setup and uninstall wizard, then file
 * names, a command-line switch, a delayed-delete command, shortcut and Windows Script Host names,
 * and the registry path and value names of a per-program uninstall entry.
 */
namespace Resources;

/// <summary>
/// The program's strings: the form's texts, then the file names, switches, commands and registry
/// names that the services use.
/// </summary>
public static class StringTable
{
    public static string FontNameBody() => "Malgun Gothic";
    public static string FontNameTitle() => "Malgun Gothic";
    public static string RtfExtension() => ".rtf";
    public static string MessageBoxTitle() => "설치 프로그램";
    /// <summary>
    /// Begins with a space so it can follow the application name; InstallTests expects the install
    /// window's title to start with that name.
    /// </summary>
    public static string WindowTitleInstall() => " 설치";
    public static string WindowTitleUninstall() => "제거 - ";
    public static string VersionPrefix() => "버전 ";
    public static string StepLicense() => "1. 사용권 계약";
    public static string StepPath() => "2. 설치 경로";
    public static string StepInstall() => "설치 경로";
    public static string StartTitleLicense() => "사용권 계약";
    public static string StartBodyLicense() => "설치를 계속하려면 아래 사용권 계약을 읽고 동의하십시오.";
    public static string StartTitleInstaller() => "설치 위치 선택";
    public static string StartBodyInstaller() => "프로그램을 설치할 폴더를 확인한 뒤 [설치]를 누르십시오.";
    public static string LicenseSectionTitle() => "사용권 계약서";
    public static string AgreeAll() => "사용권 계약의 모든 내용에 동의합니다.";
    public static string InstallPathLabel() => "설치 폴더";
    public static string InstallPathHint() => "폴더가 없으면 새로 만듭니다. 다른 폴더에 설치하려면 [찾아보기]를 누르십시오.";
    public static string Browse() => "찾아보기...";
    public static string Back() => "< 이전";
    public static string Next() => "다음 >";
    public static string Install() => "설치";
    public static string UninstallAction() => "제거";
    public static string UninstallEntryTitle() => "프로그램 제거";
    public static string UninstallEntryBody() => "아래 폴더에 설치된 프로그램과 바로 가기를 모두 제거합니다.";
    public static string UninstallPathHint() => "이 폴더와 그 안의 모든 파일이 삭제됩니다.";
    public static string AgreementRequired() => "사용권 계약에 동의해야 설치를 계속할 수 있습니다.";
    public static string InstallComplete() => "설치가 완료되었습니다.";
    public static string UninstallComplete() => "제거가 완료되었습니다.";
    public static string InstallerManifestMissing() => "설치 패키지 정보 파일을 찾을 수 없습니다.";
    public static string UninstallManifestMissing() => "설치 정보 파일을 찾을 수 없어 제거할 수 없습니다.";
    public static string LicenseFileMissing() => "사용권 계약서 파일을 찾을 수 없습니다.";

    /// <summary>
    /// The switch that 궽 appends after the quoted uninstaller path; UninstallTests shows that
    /// Program.IsUninstallArgument also accepts "/Uninstall".
    /// </summary>
    public static string 귧() => "/uninstall";
    /// <summary>
    /// installer.json sits beside Setup.exe, while installed.json is written into the install
    /// folder and is the one installed file that InstallTests finds left out of the record's
    /// InstalledFiles.
    /// </summary>
    public static string 궣() => "installer.json";
    public static string 긘() => "installed.json";
    public static string 귌() => "payload.zip";
    public static string 궤() => "설치할 파일 묶음을 찾을 수 없습니다.";
    public static string 긏() => "설치 정보가 없어 제거할 수 없습니다.";
    public static string 귗() => "바로 가기를 만드는 데 필요한 Windows Script Host를 찾을 수 없습니다.";
    public static string 귅() => "LorneZo.Bootstrapper";
    public static string 긛() => "N";
    public static string 귴() => "*";
    public static string 궿() => "Uninstall.exe";
    /// <summary>
    /// Suffixes for Setup.exe's companion files; InstallTests expects its .config to be copied as
    /// Uninstall.exe.config and no .pdb in the install folder.
    /// </summary>
    public static string 긄() => ".exe.config";
    public static string 궰() => 궿() + ".config";
    public static string 긎() => ".pdb";
    /// <summary>
    /// Together with 궽 this wraps an uninstaller path p as "p" /uninstall, the UninstallString form
    /// that InstallTests checks.
    /// </summary>
    public static string 귯() => "\"";
    public static string 궽() => "\" " + 귧();
    public static string 귙() => "cmd.exe";
    /// <summary>
    /// A format string for cmd.exe's /C: wait two seconds without a key press, then quietly
    /// force-delete file {0} and remove folder {1} with everything in it; the pause puts both
    /// deletions two seconds after cmd starts.
    /// </summary>
    public static string 긝() => "/C timeout /T 2 /NOBREAK > NUL & del /F /Q \"{0}\" & rmdir /S /Q \"{1}\"";
    public static string 귮() => ".lnk";
    /// <summary>
    /// The ProgID of the Windows Script Host shell COM object, whose CreateShortcut writes .lnk
    /// files; 귗 is the message for when it is unavailable.
    /// </summary>
    public static string 긍() => "WScript.Shell";
    /// <summary>
    /// The Uninstall key with a trailing separator, ready for a program's key name to be appended;
    /// 귐 is the same path without it, naming the parent key.
    /// </summary>
    public static string 귓() => @"Software\Microsoft\Windows\CurrentVersion\Uninstall\";
    public static string 귐() => @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
    /// <summary>
    /// Value names that Windows reads from a program's Uninstall key for its installed-programs
    /// list.
    /// </summary>
    public static string 궱() => "DisplayName";
    public static string 귛() => "DisplayVersion";
    public static string 궲() => "Publisher";
    public static string 궴() => "InstallLocation";
    public static string 귑() => "UninstallString";
}
