/*
 * Builds a fixed-size Windows Forms launcher window with an embedded banner, a status line, three
 * link buttons and a large play button. The constructor places every control at absolute pixel
 * positions and checks once for GameStart.exe beside the launcher. Link buttons pass their address
 * to OpenLink. The play button runs StartGame, which checks for the file again, starts the game
 * and locks the button for eight seconds.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

internal class Launcher : Form
{
    private Label status;
    private Button play;
    private Image artwork;

    private Launcher()
    {
        Text = "NOVA REALM — Season 6";
        ClientSize = new Size(960, 620);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        StartPosition = FormStartPosition.CenterScreen;
        BackColor = Color.FromArgb(10, 15, 24);
        ForeColor = Color.White;
        Font = new Font("Segoe UI", 10F);

        // The banner is copied into a new Bitmap so it stays usable after the resource stream and
        // the decoded image are disposed at the end of these using blocks.
        using (Stream stream = Assembly.GetExecutingAssembly()
            .GetManifestResourceStream("banner"))
        using (Image embedded = Image.FromStream(stream))
            artwork = new Bitmap(embedded);

        PictureBox picture = new PictureBox();
        picture.Location = new Point(0, 0);
        // The picture fills the top 455 of the 620 client pixels. Zoom keeps the banner's aspect
        // ratio, and the matching back color hides any bars.
        picture.Size = new Size(960, 455);
        picture.Image = artwork;
        picture.SizeMode = PictureBoxSizeMode.Zoom;
        picture.BackColor = BackColor;
        Controls.Add(picture);

        Label title = new Label();
        title.Text = "NOVA REALM  /  SEASON 6";
        title.Location = new Point(28, 463);
        title.AutoSize = true;
        title.Font = new Font("Segoe UI", 15F, FontStyle.Bold);
        Controls.Add(title);

        status = new Label();
        status.Text = "Готов к запуску. Автообновление пока не подключено.";
        status.Location = new Point(28, 502);
        status.Size = new Size(610, 46);
        status.ForeColor = Color.Silver;
        Controls.Add(status);

        AddButton("Сайт", 28, 562, 110, delegate { OpenLink("https://nova-realm.example/"); });
        AddButton("Регистрация", 150, 562, 140, delegate { OpenLink("https://nova-realm.example/register/"); });
        AddButton("Загрузки", 302, 562, 120, delegate { OpenLink("https://nova-realm.example/downloads/"); });

        play = AddButton("ИГРАТЬ", 690, 500, 240, StartGame);
        play.Height = 92;
        play.Font = new Font("Segoe UI", 22F, FontStyle.Bold);
        play.BackColor = Color.FromArgb(155, 35, 20);

        // This is only a startup hint: the button stays enabled, and StartGame checks again on
        // each click.
        string game = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameStart.exe");
        if (!File.Exists(game))
            status.Text = "Поместите Launcher.exe в папку клиента рядом с GameStart.exe.";
    }

    /// <summary>
    /// Every button gets height 38 and the shared flat style. Callers restyle the returned button,
    /// as is done for play.
    /// </summary>
    private Button AddButton(string text, int x, int y, int width, EventHandler action)
    {
        Button button = new Button();
        button.Text = text;
        button.Location = new Point(x, y);
        button.Size = new Size(width, 38);
        button.FlatStyle = FlatStyle.Flat;
        button.BackColor = Color.FromArgb(27, 38, 52);
        button.ForeColor = Color.White;
        button.Cursor = Cursors.Hand;
        button.FlatAppearance.BorderColor = Color.FromArgb(80, 100, 125);
        button.Click += action;
        Controls.Add(button);
        return button;
    }

    private void OpenLink(string url)
    {
        try
        {
            // UseShellExecute makes the shell open the address in the default browser rather than
            // run it as a program.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch (Exception exception)
        {
            MessageBox.Show("Не удалось открыть браузер: " + exception.Message, Text);
        }
    }

    private void StartGame(object sender, EventArgs args)
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        string game = Path.Combine(folder, "GameStart.exe");
        if (!File.Exists(game))
        {
            MessageBox.Show("GameStart.exe не найден. Скопируйте лаунчер в папку клиента.",
                Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // Disabling the button first stops repeated clicks from starting several copies while the
        // game is still loading.
        play.Enabled = false;
        try
        {
            // The working directory is the launcher's folder, so the game starts in the client
            // folder whatever the launcher's current directory was.
            Process.Start(new ProcessStartInfo(game)
            {
                WorkingDirectory = folder,
                UseShellExecute = true
            });
            status.Text = "Команда запуска отправлена. Дождитесь окна игры.";
        }
        catch (Exception exception)
        {
            status.Text = "Запуск не выполнен.";
            MessageBox.Show(exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // This is the Windows Forms timer, so Tick runs on the UI thread. It fires once after 8000
        // ms, re-enables the button whether or not the start succeeded, then stops and disposes
        // itself.
        Timer timer = new Timer();
        timer.Interval = 8000;
        timer.Tick += delegate
        {
            play.Enabled = true;
            timer.Stop();
            timer.Dispose();
        };
        timer.Start();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The form owns the banner bitmap, so it is released only on an explicit dispose, not
        // during finalization.
        if (disposing && artwork != null)
            artwork.Dispose();
    }

    [STAThread]
    private static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new Launcher());
    }
}
