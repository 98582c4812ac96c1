/*
 * Data classes for a product with its units, options and menu groups, built by MainWindow from
 * database rows and serialized with Newtonsoft. Members marked required must be set in every
 * object initializer, which is why the export always supplies UrunAdi, Birimler, Barkod, BirimAdi
 * and Adi. Column and length attributes only describe a storage schema; serialization ignores
 * them, and values longer than a StringLength limit pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WpfApp1
{
    public class Urunler
    {

        public Guid Id { get; set; }
        [StringLength(100)]
        public required string UrunAdi { get; set; }
        [Column(TypeName = "decimal(18,8)")]
        public decimal AlisFiyati { get; set; }
        [StringLength(60)]
        public string KisayolKodu { get; set; }
        [StringLength(60)]
        public string YaziciKodu { get; set; }
        [Column(TypeName = "decimal(6,2)")]
        public decimal Kdv { get; set; }

        /// <summary>
        /// Bu ürüne bağlı ölçü birimleri, en az 1 tane bu listede bulunmalıdır.
        /// </summary>
        public required List<Urun_Birim> Birimler { get; set; }
        public List<Urun_Ozellik> Ozellik { get; set; }
        /// <summary>
        /// The export never fills menu groups, so every product carries an empty list.
        /// </summary>
        public List<Urun_MenuGrubu> MenuGrups { get; set; }
        /// <summary>
        /// Written to JSON as a base64 string, or as null when the source row had no image.
        /// </summary>
        public byte[]? Resim { get; set; }
        public short Durum { get; set; }
        public short UrunTuru { get; set; }
        public int DovizId { get; set; }
        /// <summary>
        /// NotMapped does not affect Newtonsoft, and the export never sets Kultur on any class
        /// here, so it appears as null in the JSON.
        /// </summary>
        [NotMapped]
        public string Kultur { get; set; }

        public DateTime? GuncellemeTarihi { get; set; }

    }
    public class Urun_Birim
    {
        public Guid Id { get; set; }
        public required string Barkod { get; set; }


        /// <summary>
        /// Set from Brkd_Tipi on the F1_Stok_Kart branch and always 0 on the AdisyonPOS branch.
        /// </summary>
        public short Tart { get; set; }

        [Column(TypeName = "decimal(18,8)")]
        public decimal Fiyat { get; set; }

        [Column(TypeName = "decimal(18,8)")]
        public decimal PaketFiyat { get; set; }
        public int DovizId { get; set; }
        [StringLength(20)]
        public string? OzAdi { get; set; }

        /// <summary>
        /// This is the unit multiplier read from Carpan or BirimCarpan.
        /// </summary>
        [Column(TypeName = "decimal(6,3)")]
        public decimal Carpan { get; set; }
        [StringLength(10)]
        public required string BirimAdi { get; set; }
        public short Etiket { get; set; }
        [NotMapped]
        public string Kultur { get; set; }


    }
    public class Urun_Ozellik
    {
        public Guid Id { get; set; }
        [StringLength(100)]
        public required string Adi { get; set; }
        [Column(TypeName = "decimal(18,2)")]
        public decimal EkFiyat { get; set; }
        public int DovizId { get; set; }
        [NotMapped]
        public string Kultur { get; set; }

    }
    public class Urun_MenuGrubu
    {
        public int Guid { get; set; }
        public string? Menu_Aciklama { get; set; }
        public Guid? UrunId { get; set; }
        public bool SecenekliMenu { get; set; }
        public List<Urun_MenuGrubuUrunler> SecilebilirUrunler { get; set; }
        public int Miktar { get; set; }
        public decimal EkFiyat { get; set; }
        public int DovizId { get; set; }
        [NotMapped]
        public string Kultur { get; set; }


    }
    public class Urun_MenuGrubuUrunler
    {
        public Guid Id { get; set; }
        public int Urun_MenuGrubuId { get; set; }
        public Guid BirimId { get; set; }
        public string? UrunAdi { get; set; }
        public int Miktar { get; set; }
        public decimal EkFiyat { get; set; }
        public int DovizId { get; set; }
        [NotMapped]
        public string Kultur { get; set; }
    }
}
