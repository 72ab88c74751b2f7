// Stand-in for the host's image resources: the 16x16 icons of document types (DisplayResource) and of
// actions (PublicImageResource). The host ships drawn icons; the stand-in gives every icon a blank
// 16x16 bitmap, made on each read so that a caller may dispose it.
using System.Drawing;

namespace Lorvomex.Host
{
    /// <summary>Makes the blank 16x16 bitmap that stands for every icon of the host.</summary>
    internal static class BlankIcon
    {
        /// <summary>
        /// Bitmap(16, 16) makes a 32-bit ARGB image whose pixels all start transparent, so every
        /// icon here draws as empty space. Each read allocates a new GDI+ bitmap, which holds its
        /// native handle until it is disposed.
        /// </summary>
        public static Bitmap New16() => new Bitmap(16, 16);
    }
}

namespace PrilaDex.DocumentsSystem.UI
{
    public static partial class DisplayResource
    {
        public static Bitmap ChangeStatus16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Declaration_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Declaration_tax_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Declaration_zus_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Declaration_zus_financial_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Declaration_zus_notification_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Foreign_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Foreign_order_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Foreign_purchase_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Other_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Other_agreements_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Other_unknown_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Own_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Own_order_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Own_sales_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Own_warehouse_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap jpk_16 => Lorvomex.Host.BlankIcon.New16();
    }
}

namespace PrilaDex.Resources
{
    public static partial class PublicImageResource
    {
        public static Bitmap Add_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Confirm_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Delete_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Import_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Metadata_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Preview_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Qualification_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Refresh_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Reject_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Resignation_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap ReverseSelection => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Role_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap SendToContractor_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Send_16 => Lorvomex.Host.BlankIcon.New16();
        public static Bitmap Verify_16 => Lorvomex.Host.BlankIcon.New16();
    }
}
