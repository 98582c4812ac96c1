/*
 * Plain data classes for a customer with its phone numbers and addresses, filled by the export in
 * MainWindow and serialized to JSON. The length and column attributes describe storage limits, but
 * nothing in this export checks them.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WpfApp1
{
    public class Musteri
    {
        public Guid Id { get; set; }
        [StringLength(100)]
        public string Adi { get; set; }
        public ObservableCollection<Musteri_Telefon> Telefons { get; set; }

        public ObservableCollection<Musteri_Adres> Adres { get; set; }
        [StringLength(11)]
        public string Vn { get; set; }
        [StringLength(70)]
        public string Vd { get; set; }
        /// <summary>
        /// The export never sets Bakiye, so it is written as 0.
        /// </summary>
        [NotMapped]
        public decimal Bakiye { get; set; }
        public short Durum { get; set; }
    }

    public class Musteri_Adres
    {
        public Guid Id { get; set; }
        [StringLength(250)]
        public string Adres { get; set; }
        [Column(TypeName = "decimal(18,9)")]
        public decimal? Lat { get; set; }
        [Column(TypeName = "decimal(18,9)")]
        public decimal? Lng { get; set; }
    }
    public class Musteri_Telefon
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Telefon is required, so every initializer must set it; exported numbers are trimmed but
        /// not cut to 11 characters.
        /// </summary>
        [StringLength(11)]
        public required string Telefon { get; set; }
    }
}
