namespace DriverInstallWizard
{
    partial class UninstallDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UninstallDialog));
            this.installBar = new System.Windows.Forms.ProgressBar();
            this.UninstallLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // installBar
            // 
            resources.ApplyResources(this.installBar, "installBar");
            this.installBar.MarqueeAnimationSpeed = 45;
            this.installBar.Name = "installBar";
            this.installBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // UninstallLabel
            // 
            resources.ApplyResources(this.UninstallLabel, "UninstallLabel");
            this.UninstallLabel.Name = "UninstallLabel";
            // 
            // UninstallDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.UninstallLabel);
            this.Controls.Add(this.installBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "UninstallDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar installBar;
        private System.Windows.Forms.Label UninstallLabel;
    }
}
