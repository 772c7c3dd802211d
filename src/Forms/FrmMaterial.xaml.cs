/*
 * Maintains the material list: the grid shows records from MaterialLiteBus, the text boxes hold
 * the record being added or edited, and GlobalParams.SelectedMaterialId names the record that
 * edit, delete and print act on. A double-click or right-button press on a row sets that id, and 0
 * means nothing is selected. Add, edit and delete each reload the whole grid from the store
 * afterwards, while search replaces the grid's source only when it finds matches.
 */
using BarcodeTracker.Entities;
using BarcodeTracker.Helpers;
using BarcodeTracker.LiteBus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BarcodeTracker.Forms
{
    /// <summary>
    /// Interaction logic for FrmMaterial.xaml
    /// </summary>
    public partial class FrmMaterial : Window
    {
        MaterialLiteBus bus;
        public FrmMaterial()
        {
            this.Style = (Style)FindResource(typeof(Window));
            InitializeComponent();
            bus = new MaterialLiteBus();
            BindDg();
        }
        /// <summary>
        /// hiển thị dữ liệu vào datagrid
        /// </summary>
        private void BindDg()
        {
            // The grid binds straight to the store's result, so a reload replaces any search
            // results on display.
            IEnumerable<Material> list = bus.GetAll();
            DgMaterials.ItemsSource = list;
        }

        /// <summary>
        /// xóa rỗng các ô nhập để có thể tạo mới
        /// </summary>
        private void ClearInputs()
        {
            // Only the text boxes are cleared; SelectedMaterialId keeps its value, so a later edit
            // still targets the same record until another row is picked or it is deleted.
            TxtMaterialCode.Text = string.Empty;
            TxtMaterialName.Text = string.Empty;           
            TxtUnit.Text = string.Empty;
        }

        /// <summary>
        /// kiểm tra nhập liệu sản phẩm
        /// </summary>
        /// <returns></returns>
        private bool IsFilled()
        {
            // The code is checked before the name, and only the first empty one is reported; the
            // unit may be left blank.
            bool res = true;
            if (TxtMaterialCode.Text.Trim() == string.Empty)
            {
                TxtMaterialCode.Focus();
                MessageBox.Show("Không để trống Mã đối tượng");
                res = false;
            }
            else if(TxtMaterialName.Text.Trim() == string.Empty)
            {
                TxtMaterialName.Focus();
                MessageBox.Show("Không để trống Tên đối tượng");
                res = false;
            }
            return res;
        }

        /// <summary>
        /// thêm mới sản phẩm
        /// </summary>
        /// <param name="sender">người gửi</param>
        /// <param name="e">sự kiện</param>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (!IsFilled()) return;
            string code = TxtMaterialCode.Text.Trim();
            // The test uses the trimmed code, the same value that is stored, so codes that differ
            // only in surrounding spaces count as equal.
            if (bus.Exists(code))
            {
                MessageBox.Show("Mã sản phẩm " + code + " đã tồn tại");
            }
            else
            {
                try
                {
                    Material material = new Material()
                    {
                        MaterialCode = TxtMaterialCode.Text.Trim(),
                        MaterialName = TxtMaterialName.Text.Trim(),                      
                        Unit = TxtUnit.Text.Trim(),
                        IsDeleted = false,
                        CreatedBy = GlobalParams.CurrentUserId,
                        CreatedDt = DateTime.Now,
                        UpdatedBy = null,
                        UpdatedDt = null
                    };

                    bus.Insert(material);
                    BindDg();     // sau khi thêm mới xong thì bind lại Dg
                    ClearInputs();    // xóa ô nhập
                    MessageBox.Show("Đã thêm thành công sản phẩm " + material.MaterialCode);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Không thành công, lỗi: \r\n" + ex);
                }

            }
        }


        /// <summary>
        /// sửa thông tin sản phẩm
        /// </summary>
        /// <param name="sender">người gửi</param>
        /// <param name="e">sự kiện</param>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (!IsFilled()) return;
            if (GlobalParams.SelectedMaterialId == 0) // nếu không có ông nào đc chọn
            {
                MessageBox.Show("Bạn cần chọn sản phẩm để sửa!");
                return;
            }
            else
            {
                try
                {
                    // The stored record supplies the id, the creation fields kept on the rewritten
                    // record, and the old code for the duplicate test.
                    Material previousmaterial = bus.GetSingleId(GlobalParams.SelectedMaterialId);
                    // A new code must not be one that another active material already uses.
                    string code = TxtMaterialCode.Text.Trim();
                    // The existence test runs only when the code changed, so saving a record under
                    // its own code is not rejected: with old code A01, typing A01 skips the test,
                    // while typing A02 is refused if A02 exists.
                    if (code != previousmaterial.MaterialCode && bus.Exists(code))
                    {
                        MessageBox.Show("Mã sản phẩm " + code + " đã tồn tại");
                        return;
                    }

                    // A fresh object replaces the stored one whole, with IsDeleted forced back to
                    // false and the update fields set to the current user and time.
                    Material material = new Material()
                    {
                        MaterialId = previousmaterial.MaterialId,
                        MaterialCode = TxtMaterialCode.Text.Trim(),
                        MaterialName = TxtMaterialName.Text.Trim(),                        
                        Unit = TxtUnit.Text.Trim(),
                        IsDeleted = false,
                        CreatedBy = previousmaterial.CreatedBy,
                        CreatedDt = previousmaterial.CreatedDt,
                        UpdatedBy = GlobalParams.CurrentUserId,
                        UpdatedDt = DateTime.Now
                    };
                    bus.Update(material);
                    BindDg();
                    ClearInputs();
                    MessageBox.Show("Đã sửa thành công sản phẩm " + material.MaterialCode);
                }
               
                catch (Exception ex)
                {

                    MessageBox.Show("Không thành công, lỗi: \r\n" + ex);
                }
            }

        }


        /// <summary>
        /// xóa sản phẩm
        /// </summary>
        /// <param name="sender">người gửi</param>
        /// <param name="e">sự kiện</param>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {

            if (GlobalParams.SelectedMaterialId == 0) // nếu không có ông nào đc chọn
            {
                MessageBox.Show("Bạn cần chọn sản phẩm để xóa!");
                return;
            }
            else
            {
                try
                {
                    Material material = bus.GetSingleId(GlobalParams.SelectedMaterialId);
                    // Deletion is a flag on the stored record, written back through Update, so the
                    // row itself is kept.
                    material.IsDeleted = true;
                    material.UpdatedBy = GlobalParams.CurrentUserId;
                    material.UpdatedDt = DateTime.Now;
                    bus.Update(material);
                    // The deleted material may no longer be edited or printed.
                    GlobalParams.SelectedMaterialId = 0;
                    BindDg();
                    ClearInputs();
                    MessageBox.Show("Đã xóa thành công sản phẩm " + material.MaterialCode);
                }

                catch (Exception ex)
                {

                    MessageBox.Show("Không thành công, lỗi: \r\n" + ex);
                }
            }
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            // An empty keyword is refused. A search with no match leaves the grid as it was, and
            // results stay shown until an add, edit or delete reloads the full list.
            if (TxtSearch.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Bạn cần nhập từ khóa để tìm kiếm");
            }
            else
            {
                string keyword = TxtSearch.Text.Trim();
                IEnumerable<Material> list = bus.Search(keyword);
                if(!list.Any())
                {
                    MessageBox.Show("Không tìm thấy kết quả theo điều kiện tìm kiếm");
                }
                else
                {
                    DgMaterials.ItemsSource = list;
                }
            }
        }

        private void DgMaterials_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // SelectedItem is null when the double-click hits no row, and then nothing changes.
            Material material = DgMaterials.SelectedItem as Material;
            if (material == null) return;
            TxtMaterialCode.Text = material.MaterialCode;
            TxtMaterialName.Text = material.MaterialName;            
            TxtUnit.Text = material.Unit;
            // Marks the loaded row as the target for edit, delete and print.
            GlobalParams.SelectedMaterialId = material.MaterialId;
        }

        private void DgMaterials_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Runs after MouseRightButtonDown has set the id from the clicked row. If the press
            // landed outside a cell, any earlier id is kept and printing still opens for it.
            if (GlobalParams.SelectedMaterialId == 0) // nếu không có ông nào đc chọn
            {
                MessageBox.Show("Bạn cần chọn chuột phải vào một dòng để in");
                return;
            }
            else
            {
                FrmCodePrint frm = new FrmCodePrint();
                frm.ShowDialog();
            }
        }

        private void DgMaterials_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up the visual tree from the clicked element to its DataGridCell; a press
            // outside any cell ends here without changing the selection.
            DependencyObject obj = (DependencyObject)e.OriginalSource;

            while (obj != null && !(obj is DataGridCell))
                obj = VisualTreeHelper.GetParent(obj);

            if (obj == null) return;

            if (obj is DataGridCell)
            {
                DataGridCell cell = obj as DataGridCell;
                cell.Focus();

                // Find the DataGridRow owner of the Cell
                while (obj != null && !(obj is DataGridRow))
                    obj = VisualTreeHelper.GetParent(obj);

                // The cell's owning row carries the item in its DataContext, which becomes the
                // grid's selection so the right-clicked row is the one acted on.
                var row = obj as DataGridRow;
                DgMaterials.SelectedItem = row.DataContext;
            }
            Material material = (Material)DgMaterials.SelectedItem;
            // Stores the selected material's id for the print handler that runs when the button is
            // released.
            GlobalParams.SelectedMaterialId = material.MaterialId;

        }
    }
}
