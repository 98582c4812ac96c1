/*
 * Reads products from a SQL Server database chosen in the window, and on one source schema also
 * customers, then writes them as JSON to relative paths, so the files land in the process's
 * current working directory. The button handler builds the connection from the form fields and
 * branches on the Secim text. The AdisyonPOS branch reads Urunler with its Urun_Birim and
 * Urun_Ozellik rows and then Musteri. Any other text reads F1_Stok_Kart with F1_Stok_Birim. Both
 * branches map rows into the model classes with fixed defaults, keep only products that have at
 * least one unit row, and serialize each full list at the end, with any exception ending the run
 * in a message box.
 */
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;

namespace WpfApp1
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An async void handler on the UI thread; with no ConfigureAwait, each await resumes
        /// there, so reading the form and showing MessageBox need no dispatching. Exceptions from
        /// opening, querying, casting and writing all land in the catch at the bottom. A JSON file
        /// written before the failure stays on disk.
        /// </summary>
        private async void RunQueryButton_Click(object sender, RoutedEventArgs e)
        {
            var pass = PasswordBox.Password;
            // Server and database come from the two text boxes and the password from the password
            // box, while the login is fixed to sa. With Encrypt on and TrustServerCertificate off,
            // the server certificate must pass normal validation or OpenAsync throws into the
            // catch.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = tSunucu.Text,
                InitialCatalog = VtName.Text,
                UserID = "sa",
                Password = pass,
                Encrypt = true,
                TrustServerCertificate = false
            };
            string connectionString = builder.ConnectionString;
            // Both lists collect results for the whole run; musteri is only filled on the
            // AdisyonPOS branch.
            List<Urunler> urunler = new List<Urunler>();
            List<Musteri> musteri = new List<Musteri>();
            try
            {
                using (var connection = new SqlConnection(connectionString))
                {
                    await connection.OpenAsync();
                    // This is an exact, case-sensitive comparison, so any other text, including an
                    // empty box, takes the F1_Stok_Kart branch.
                    if (Secim.Text.Equals("AdisyonPOS"))
                    {
                        string urunsorgu = "SELECT * FROM Urunler";
                        using (SqlCommand command = new SqlCommand(urunsorgu, connection))
                        using (SqlDataReader reader = await command.ExecuteReaderAsync())
                        {
                            // The whole product result is loaded into memory first, so the loop
                            // below works from the table rather than the live reader.
                            DataTable table = new DataTable();
                            table.Load(reader);

                            // Each product row costs one Urun_Birim query, plus one Urun_Ozellik
                            // query when it has units; 500 products mean up to 1000 extra round
                            // trips.
                            foreach (DataRow row in table.Rows)
                            {
                                using (SqlCommand birimcomm = new SqlCommand("SELECT * FROM Urun_Birim Where UrunId=@UrunId", connection))
                                {
                                    // AddWithValue takes the parameter type from the value, so the
                                    // key is sent with the Id column's own type.
                                    birimcomm.Parameters.AddWithValue("@UrunId", row["Id"]);
                                    using (SqlDataReader birimread = await birimcomm.ExecuteReaderAsync())
                                    {
                                        DataTable birimtable = new DataTable();
                                        birimtable.Load(birimread);
                                        // A product with no unit rows is dropped here, and its
                                        // options query never runs.
                                        if (birimtable.Rows.Count > 0)
                                        {
                                            byte[]? resimData = null;
                                            // A NULL image arrives as DBNull, fails the pattern
                                            // and leaves Resim null; Newtonsoft writes a byte
                                            // array as a base64 string.
                                            if (row["Resim"] is byte[] dizi)
                                            {
                                                resimData = dizi;
                                            }

                                            // Direct casts throw InvalidCastException when a
                                            // column holds NULL, which aborts the whole run
                                            // through the catch. DovizId, Durum and UrunTuru are
                                            // fixed at 1 for every product, and GuncellemeTarihi
                                            // is this run's local time.
                                            Urunler urun = new Urunler
                                            {
                                                UrunAdi = (string)row["UrunAdi"],
                                                Birimler = new List<Urun_Birim>(),
                                                AlisFiyati = (decimal)row["AlisFiyati"],
                                                KisayolKodu = (string)row["KisayolKodu"],
                                                YaziciKodu = (string)row["YaziciKodu"],
                                                Kdv = (decimal)row["Kdv"],
                                                DovizId = 1,
                                                Durum = 1,
                                                GuncellemeTarihi = DateTime.Now,
                                                MenuGrups = new List<Urun_MenuGrubu>(),
                                                Resim = resimData,
                                                UrunTuru = 1,
                                                Ozellik = new List<Urun_Ozellik>()
                                            };


                                            foreach (DataRow birimrow in birimtable.Rows)
                                            {

                                                // PaketFiyat copies Fiyat, while Tart and Etiket are
                                                // always 0 on this branch. OzAdi uses ToString, so a
                                                // NULL becomes an empty string instead of throwing.
                                                urun.Birimler.Add(new Urun_Birim
                                                {
                                                    Barkod = (string)birimrow["Barkod"],
                                                    BirimAdi = (string)birimrow["BirimAdi"],
                                                    Fiyat = (decimal)birimrow["Fiyat"],
                                                    Carpan = (decimal)birimrow["Carpan"],
                                                    DovizId = 1,
                                                    Etiket = 0,
                                                    OzAdi = birimrow["OzAdi"].ToString(),
                                                    PaketFiyat = (decimal)birimrow["Fiyat"],
                                                    Tart = 0
                                                });
                                            }
                                            // Options are read only for products that passed the
                                            // unit check; EkFiyat is cast directly, so a NULL
                                            // there throws.
                                            using (SqlCommand ozelcomm = new SqlCommand("SELECT * FROM Urun_Ozellik Where UrunId=@UrunId", connection))
                                            {
                                                ozelcomm.Parameters.AddWithValue("@UrunId", row["Id"]);
                                                using (SqlDataReader ozelread = await ozelcomm.ExecuteReaderAsync())
                                                {
                                                    DataTable ozeltable = new DataTable();
                                                    ozeltable.Load(ozelread);
                                                    foreach (DataRow ozelrow in ozeltable.Rows)
                                                    {
                                                        urun.Ozellik.Add(new Urun_Ozellik
                                                        {
                                                            Adi = (string)ozelrow["Adi"],
                                                            DovizId = 1,
                                                            EkFiyat = (decimal)ozelrow["EkFiyat"],
                                                        });
                                                    }
                                                }
                                            }

                                            urunler.Add(urun);
                                        }
                                    }
                                }
                            }
                            // Overwrites Urunler.json with every product gathered. This happens
                            // before customers are read, so a later customer failure still leaves
                            // this file written.
                            string json = JsonConvert.SerializeObject(urunler);
                            string filePath = "Urunler.json";
                            File.WriteAllText(filePath, json);
                            MessageBox.Show("Sorgu başarılı! JSON kaydedildi: " + filePath);
                        }
                        // Inside this branch the condition is always true, so the query is always
                        // the full Musteri table.
                        string musterisorgu = Secim.Text.Equals("AdisyonPOS") ? "SELECT * FROM Musteri" : "";
                        using (SqlCommand command = new SqlCommand(musterisorgu, connection))
                        using (SqlDataReader reader = await command.ExecuteReaderAsync())
                        {
                            DataTable table = new DataTable();
                            table.Load(reader);

                            // Holds every phone number already given to an earlier customer across
                            // all rows, so a number is exported at most once.
                            var eklenenTelefonlar = new HashSet<string>(); // Şimdiden eklenenleri takip eder

                            foreach (DataRow row in table.Rows)
                            {
                                // Collects this row's accepted numbers; checking it as well stops
                                // the same number appearing twice in one customer.
                                List<string> yeniTelefonlar = new List<string>();
                                // Trims only the ends, then rejects empty, whitespace-only and
                                // already seen numbers. Example: Telefon1 " 5551234" and Telefon2
                                // "5551234" give one entry, and a later row holding only "5551234"
                                // yields nothing.
                                void TelefonuDegerlendir(string tel)
                                {
                                    tel = tel?.Trim();
                                    if (!string.IsNullOrWhiteSpace(tel) &&
                                        !eklenenTelefonlar.Contains(tel) &&
                                        !yeniTelefonlar.Contains(tel))
                                    {
                                        yeniTelefonlar.Add(tel);
                                    }
                                }

                                // A NULL column gives DBNull, whose ToString is empty, so the
                                // helper rejects it.
                                TelefonuDegerlendir(row["Telefon1"]?.ToString());
                                TelefonuDegerlendir(row["Telefon2"]?.ToString());
                                TelefonuDegerlendir(row["Telefon3"]?.ToString());

                                // A row whose numbers are all blank or already used is skipped
                                // entirely, so no customer is exported without a phone.
                                if (yeniTelefonlar.Count > 0)
                                {
                                    // The name is cast directly, so a NULL Musteri column throws,
                                    // while the address uses ToString, so NULL gives an empty
                                    // address. Vd and Vn stay empty and Durum is fixed at 1.
                                    Musteri yeniMusteri = new Musteri
                                    {
                                        Adi = (string)row["Musteri"],
                                        Adres = new System.Collections.ObjectModel.ObservableCollection<Musteri_Adres>
                        {
                            new Musteri_Adres { Adres = row["Adres"].ToString() ?? "" }
                        },
                                        Durum = 1,
                                        Telefons = new(),
                                        Vd = "",
                                        Vn = ""
                                    };

                                    // Numbers are marked as used only after the row is accepted;
                                    // the checks on the following rows rely on this set.
                                    foreach (string tel in yeniTelefonlar)
                                    {
                                        yeniMusteri.Telefons.Add(new Musteri_Telefon { Telefon = tel });
                                        eklenenTelefonlar.Add(tel); // Şimdiden eklenenlere dahil et
                                    }

                                    musteri.Add(yeniMusteri);
                                }
                            }

                            // Overwrites Musteri.json; unlike the product file, no success message
                            // is shown for it.
                            string json = JsonConvert.SerializeObject(musteri);
                            string filePath = "Musteri.json";
                            File.WriteAllText(filePath, json);
                            
                        }
                    }
                    else
                    {
                        // Same shape as the AdisyonPOS branch but with other table and column
                        // names, and with no options and no customers.
                        string urunsorgu = "SELECT * FROM F1_Stok_Kart";
                        using (SqlCommand command = new SqlCommand(urunsorgu, connection))
                        using (SqlDataReader reader = await command.ExecuteReaderAsync())
                        {
                            DataTable table = new DataTable();
                            table.Load(reader);

                            foreach (DataRow row in table.Rows)
                            {
                                // Units are matched on Stk_Id, and a product without unit rows is
                                // dropped.
                                using (SqlCommand birimcomm = new SqlCommand("SELECT * FROM F1_Stok_Birim Where Stk_Id=@StkId", connection))
                                {
                                    birimcomm.Parameters.AddWithValue("@StkId", row["Id"]);
                                    using (SqlDataReader birimread = await birimcomm.ExecuteReaderAsync())
                                    {
                                        DataTable birimtable = new DataTable();
                                        birimtable.Load(birimread);
                                        if (birimtable.Rows.Count > 0)
                                        {
                                            byte[]? resimData = null;
                                            if (row["Stk_Resim"] is byte[] dizi)
                                            {
                                                resimData = dizi;
                                            }
                                            // KisayolKodu comes from Ok2 and Kdv from
                                            // AlisKdvOrani; YaziciKodu is always empty and Ozellik
                                            // stays an empty list on this branch.
                                            Urunler urun = new Urunler
                                            {
                                                UrunAdi = (string)row["Stk_Adi"],
                                                Birimler = new List<Urun_Birim>(),
                                                AlisFiyati = (decimal)row["AlisFiyati"],
                                                KisayolKodu = (string)row["Ok2"],
                                                YaziciKodu = "",
                                                Kdv = (decimal)row["AlisKdvOrani"],
                                                DovizId = 1,
                                                Durum = 1,
                                                GuncellemeTarihi = DateTime.Now,
                                                MenuGrups = new List<Urun_MenuGrubu>(),
                                                Resim = resimData,
                                                UrunTuru = 1,
                                                Ozellik = new List<Urun_Ozellik>()
                                            };
                                            // SatisFiyati1 fills both Fiyat and PaketFiyat, and
                                            // OzAdi reads StkAdiEki, turning NULL into empty text.
                                            foreach (DataRow birimrow in birimtable.Rows)
                                            {
                                                // Tart is 1 only when Brkd_Tipi equals that exact
                                                // text. NULL, other casing or padding gives 0.
                                                urun.Birimler.Add(new Urun_Birim
                                                {
                                                    Barkod = (string)birimrow["Barkod"],
                                                    BirimAdi = (string)birimrow["BirimAdi"],
                                                    Fiyat = (decimal)birimrow["SatisFiyati1"],
                                                    Carpan = (decimal)birimrow["BirimCarpan"],
                                                    DovizId = 1,
                                                    Etiket = 0,
                                                    OzAdi = birimrow["StkAdiEki"].ToString(),
                                                    PaketFiyat = (decimal)birimrow["SatisFiyati1"],
                                                    Tart = birimrow["Brkd_Tipi"].Equals("Tartılı Ürün") ? (short)1 : (short)0,
                                                });
                                            }
                                            urunler.Add(urun);
                                        }
                                    }
                                }
                            }
                            // Writes the same Urunler.json name as the AdisyonPOS branch,
                            // replacing whatever either branch wrote there before.
                            string json = JsonConvert.SerializeObject(urunler);
                            string filePath = "Urunler.json";
                            File.WriteAllText(filePath, json);
                            MessageBox.Show("Sorgu başarılı! JSON kaydedildi: " + filePath);

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Shows only the exception message; by the time this runs, the using block has
                // already disposed the connection.
                MessageBox.Show("Hata: " + ex.Message);
            }

        }


    }
}
