/*
 * Edits a tender project's evaluation method as a tree of grid rows: top-level review items, their
 * detail factors, and optional fixed rows for multi-round bidding and price review. OpenFile
 * builds the flat _lst of SettingInfo rows from the project, or seeds three default items on first
 * open, then binds it to gd and shows a score summary. Rows link to their parent through Id and
 * ParentId, and each row's Data is the model object itself, so the editor chosen in
 * gd_SelectedItemChanged receives the same object the project holds. The toolbar and up/down
 * buttons change _lst and the Index/序号 numbers, and SaveData copies the rows back into 一信封 and
 * recomputes each item's total. OpenFile must run before the other methods, since they read _data,
 * _lst and evalMethodSumScore.
 */
using Bid.Framework;
using Bid.Framework.Xpf;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Braridor.Doc.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// EvalMethodContent.xaml 的交互逻辑
    /// </summary>
    public partial class EvalMethodContent : UserControlBase
    {
        /// <summary>
        /// The project being edited; set by OpenFile and read by every other method.
        /// </summary>
        招标项目 _data;
        /// <summary>
        /// Kept in a field so the same price review row can be removed from and re-added to _lst by
        /// reference.
        /// </summary>
        SettingInfo priceSetting;
        SettingInfo manyPriceSetting;
        /// <summary>
        /// Count of rows at the end of _lst that new rows are inserted in front of, via
        /// Insert(_lst.Count - endIndex); it must lie between 0 and the row count or Insert throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        int endIndex;


        /// <summary>
        /// Score summary control, created by OpenFile and reused by every RefreshScore call.
        /// </summary>
        EvalMethodSumScore evalMethodSumScore;

        /// <summary>
        /// 评标办法
        /// </summary>
        private int _evalMethod;

        /// <summary>
        /// 基本设置
        /// </summary>
        EvalBaseInfoSetting evalBaseInfoSetting = null;

        /// <summary>
        /// Flat row list bound to gd; rows with ParentId Guid.Empty are top level, others belong to
        /// the row whose Id matches. The up/down handlers replace this instance, so code must read
        /// the field each time rather than keep a reference.
        /// </summary>
        ObservableCollection<SettingInfo> _lst = new ObservableCollection<SettingInfo>();
        /// <summary>
        /// Subtracted from the row count to give the multi-round row its Index.
        /// </summary>
        int subIndex = 1;

        public EvalMethodContent(int endIndex)
        {
            InitializeComponent();
            this.endIndex = endIndex;
        }

        public void OpenFile(招标项目 data)
        {
            // Cleared first so opening another project does not append to the previous rows.
            _lst.Clear();

            _data = data;

            // Defaults are seeded only when no items exist and the project has not been
            // initialized; once 初始化完成 is true, an empty item list stays empty on later opens.
            if ((data.招标工程.评标办法.一信封 == null || data.招标工程.评标办法.一信封.Count <= 0) && !data.初始化完成)
            {
                SettingInfo eval1 = GetEvalEmptyItem(1, "形式评审");
                _lst.Add(eval1);
                // Each detail is created only after its parent exists so it can take the parent's
                // Id; the parent has no children in _lst yet, so the detail gets Index 1.
                SettingInfo evalC = GetEvalDetailItem(eval1);
                _lst.Add(evalC);
                SettingInfo eval2 = GetEvalEmptyItem(2, "资格评审");
                _lst.Add(eval2);
                SettingInfo eval2C = GetEvalDetailItem(eval2);
                _lst.Add(eval2C);
                SettingInfo eval3 = GetEvalEmptyItem(3, "响应性评审");
                _lst.Add(eval3);
                SettingInfo eval3C = GetEvalDetailItem(eval3);
                _lst.Add(eval3C);

                // Marking the project and then saving writes the seeded items into 一信封, so the
                // next open takes the else branch.
                data.初始化完成 = true;

                SaveData();
            }
            else
            {

                // Ids are new on every open and only link rows within this session; Index comes
                // from the stored 序号.
                data.招标工程.评标办法.一信封?.ForEach(item =>
                {
                    SettingInfo eval1 = new SettingInfo()
                    {
                        Index = item.序号,
                        Data = item,
                        Setting = SettingType.EvalMethod,
                        Name = item.评审项名称,
                        Id = Guid.NewGuid(),
                        ParentId = Guid.Empty
                    };
                    _lst.Add(eval1);

                    if (item.评审项明细 != null)
                    {
                        // Each detail's ParentId is set to the Id just generated for its item,
                        // which rebuilds the tree links.
                        item.评审项明细.ForEach(ditem =>
                        {
                            SettingInfo evalC = new SettingInfo()
                            {
                                Index = ditem.序号,
                                Data = ditem,
                                Setting = SettingType.EvalmethodDetail,
                                Name = ditem.评审因素,
                                Id = Guid.NewGuid(),
                                ParentId = eval1.Id
                            };
                            _lst.Add(evalC);
                        });
                    }

                });

            }

            if (data.是否启用多轮报价)
            {
                // Index is the row count minus subIndex; for example, with 6 rows the multi-round
                // row gets Index 5.
                manyPriceSetting = new SettingInfo()
                {
                    Index = _lst.Count-subIndex,
                    Data = data.招标工程.投标多轮报价,
                    Setting = SettingType.ManyPriceEval,
                    Name = "投标多轮报价",
                    Id = Guid.NewGuid(),
                    ParentId = Guid.Empty,
                    IsFixed = true
                };
                _lst.Add(manyPriceSetting);
            }

            if (data.是否启用报价评审)
            {
                // Index is the count after any multi-round row was added; for example, 6 item rows
                // plus that row give Index 7.
                priceSetting = new SettingInfo()
                {
                    Index = _lst.Count,
                    Data = data.招标工程.投标报价评审,
                    Setting = SettingType.PriceEval,
                    Name = "投标报价评审",
                    Id = Guid.NewGuid(),
                    ParentId = Guid.Empty,
                    IsFixed = true
                };

                _lst.Add(priceSetting);
            }

            // Applies the project's 数据类型 as the evaluation method; ChangeEvalMethod returns at
            // once when price review is off.
            ChangeEvalMethod(data.数据类型);

            gd.ItemsSource = _lst;
            // Nodes are expanded after binding so that detail rows are visible under their items.
            view.ExpandAllNodes();

            // A new summary control is created on each open and then filled from _data.
            evalMethodSumScore = new EvalMethodSumScore();
            RefreshScore();

        }

        public void RefreshScore()
        {
            // Recomputes the totals from the current _data, then puts the control in scorePanel.
            evalMethodSumScore.RefreshScore(_data);
            scorePanel.Child = evalMethodSumScore;
        }

        public void ChangeEvalMethod(int evalMethod)
        {
            // When price review is off nothing is stored, so _evalMethod keeps its earlier value.
            if (!_data.是否启用报价评审) return;
            _evalMethod = evalMethod;

            // Forwards the method to the base settings editor, but only if one has been opened by
            // a selection.
            if (evalBaseInfoSetting != null)
                evalBaseInfoSetting.ChangeEvalMethod(evalMethod);

            // Puts the price review row back at the end if the base settings handler had removed
            // it.
            if (_data.是否启用报价评审 && !_lst.Any(item => item.Setting == SettingType.PriceEval))
            {
                _lst.Add(priceSetting);
            }

            if (!_data.是否启用报价评审 && _lst.Any(item => item.Setting == SettingType.PriceEval))
            {
                _lst.Remove(priceSetting);
            }
        }

        private SettingInfo GetEvalDetailItem(SettingInfo parentItem)
        {
            // The next detail Index is one above the largest among the parent's current children,
            // or 1 if there are none; for example, children with Index 1 and 3 give 4.
            var childList = _lst.Where(item => item.ParentId == parentItem.Id).ToList();
            int index = 1;
            if (childList.Count > 0)
                index = childList.Max(item => item.Index) + 1;

            SettingInfo detailItem = new SettingInfo()
            {
                Index = index,
                Data = new 评审项评审项明细()
                {
                    序号 = index,
                    评审因素 = "评审因素",
                    评审标准 = "评审标准"
                },
                Setting = SettingType.EvalmethodDetail,
                Name = "评审因素",
                Id = Guid.NewGuid(),
                ParentId = parentItem.Id
            };
            // The row is not added to _lst here; callers insert it themselves.
            return detailItem;
        }

        private SettingInfo GetEvalEmptyItem(int index, string title = "评审标准")
        {
            // 评审方式 0 marks an item whose detail scores and total SaveData sets to zero.
            SettingInfo evalItem = new SettingInfo()
            {
                Index = index,
                Data = new 评审项
                {
                    序号 = index,
                    评审项名称 = title,
                    评审方式 = 0,
                },
                Setting = SettingType.EvalMethod,
                Name = title,
                Id = Guid.NewGuid(),
                ParentId = Guid.Empty
            };
            return evalItem;
        }

        public void SaveData()
        {
            if (_data.招标工程.评标办法 == null)
            {
                _data.招标工程.评标办法 = new 招标项目招标工程评标办法();
            }
            if (_data.招标工程.评标办法.一信封 == null)
                _data.招标工程.评标办法.一信封 = new List<评审项>();
            // 一信封 is rebuilt from scratch on each save, so rows removed from _lst drop out of the
            // model; the order follows _lst, not Index.
            _data.招标工程.评标办法.一信封.Clear();
            var evalList = _lst.Where(item => item.Setting == SettingType.EvalMethod).ToList();
            evalList.ForEach(item =>
            {
                评审项 evalItem = item.Data as 评审项;
                // The detail list is emptied and refilled from the rows, which hold the same
                // detail objects.
                if (evalItem.评审项明细 == null)
                    evalItem.评审项明细 = new List<评审项评审项明细>();
                else
                    evalItem.评审项明细.Clear();

                _data.招标工程.评标办法.一信封.Add(evalItem);
                var evalDetailList = _lst.Where(detail => detail.Setting == SettingType.EvalmethodDetail && detail.ParentId == item.Id).ToList();
                evalDetailList.ForEach(detail =>
                {
                    评审项评审项明细 evlItem = detail.Data as 评审项评审项明细;

                    // For items with 评审方式 0, every detail's 标准分 is forced to 0.
                    if (evalItem.评审方式 == 0)
                        evlItem.标准分 = 0;
                    evalItem.评审项明细.Add(evlItem);
                });

                if (evalItem.评审方式 == 0)
                {
                    evalItem.合计 = 0;
                }
                else
                {
                    // The total is the sum of the detail standard scores; for example, details
                    // scored 5 and 10 give 合计 15.
                    evalItem.合计 = evalItem.评审项明细.Sum(evlItem => evlItem.标准分);
                }
            });
        }

        private void lbtnUp_Click(object sender, RoutedEventArgs e)
        {
            Button lbtn = sender as Button;
            // The button's Tag carries the row it belongs to.
            if (lbtn != null && lbtn.Tag != null)
            {
                SettingInfo data = lbtn.Tag as SettingInfo;

                if (data.Setting == SettingType.EvalMethod)
                {
                    var tmpList = _lst.Where(item => item.Setting == SettingType.EvalMethod).ToList();
                    // Picks the nearest top-level row with a smaller Index; with items 1, 2 and 3,
                    // moving item 3 up swaps it with item 2.
                    SettingInfo tmpData = tmpList.Where(item => item.Index < data.Index).OrderBy(item => item.Index).LastOrDefault();
                    if (tmpData == null)
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "已经在最前面了！");
                        return;
                    }
                    // Index and 序号 are swapped together so the model numbering matches the grid.
                    int index = data.Index;
                    data.Index = tmpData.Index;
                    (data.Data as 评审项).序号 = data.Index;

                    tmpData.Index = index;
                    (tmpData.Data as 评审项).序号 = tmpData.Index;
                }
                else if (data.Setting == SettingType.EvalmethodDetail)
                {
                    // Only siblings under the same parent are searched, so a detail never moves
                    // into another item.
                    var tmpList = _lst.Where(item => item.Setting == SettingType.EvalmethodDetail && item.ParentId == data.ParentId).ToList();
                    SettingInfo tmpData = tmpList.Where(item => item.Index < data.Index).OrderBy(item => item.Index).LastOrDefault();
                    if (tmpData == null)
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "已经在最前面了！");
                        return;
                    }
                    int index = data.Index;
                    data.Index = tmpData.Index;
                    (data.Data as 评审项评审项明细).序号 = data.Index;

                    tmpData.Index = index;
                    (tmpData.Data as 评审项评审项明细).序号 = tmpData.Index;
                }
                // The whole list is rebuilt in Index order; OrderBy is stable, so rows with equal
                // Index keep their relative order. Because the grid gets a new source, nodes are
                // expanded again and the moved row is reselected.
                var list = _lst.OrderBy(item => item.Index).ToList();
                _lst = new ObservableCollection<SettingInfo>(list);
                gd.ItemsSource = _lst;
                view.ExpandAllNodes();
                gd.SelectedItem = data;
            }
        }

        private void lbtnDown_Click(object sender, RoutedEventArgs e)
        {
            Button lbtn = sender as Button;
            if (lbtn != null && lbtn.Tag != null)
            {
                SettingInfo data = lbtn.Tag as SettingInfo;

                if (data.Setting == SettingType.EvalMethod)
                {
                    var tmpList = _lst.Where(item => item.Setting == SettingType.EvalMethod).ToList();
                    // Picks the nearest top-level row with a larger Index; with items 1, 2 and 3,
                    // moving item 1 down swaps it with item 2.
                    SettingInfo tmpData = tmpList.Where(item => item.Index > data.Index).OrderBy(item => item.Index).FirstOrDefault();
                    if (tmpData == null)
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "已经在最后面了！");
                        return;
                    }
                    int index = data.Index;
                    data.Index = tmpData.Index;
                    (data.Data as 评审项).序号 = data.Index;

                    tmpData.Index = index;
                    (tmpData.Data as 评审项).序号 = tmpData.Index;
                }
                else if (data.Setting == SettingType.EvalmethodDetail)
                {
                    // As in lbtnUp_Click, only siblings under the same parent are searched.
                    var tmpList = _lst.Where(item => item.Setting == SettingType.EvalmethodDetail && item.ParentId == data.ParentId).ToList();
                    SettingInfo tmpData = tmpList.Where(item => item.Index > data.Index).OrderBy(item => item.Index).FirstOrDefault();
                    if (tmpData == null)
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "已经在最后面了！");
                        return;
                    }
                    int index = data.Index;
                    data.Index = tmpData.Index;
                    (data.Data as 评审项评审项明细).序号 = data.Index;

                    tmpData.Index = index;
                    (tmpData.Data as 评审项评审项明细).序号 = tmpData.Index;
                }
                // Same rebuild, rebind and reselect steps as in lbtnUp_Click.
                var list = _lst.OrderBy(item => item.Index).ToList();
                _lst = new ObservableCollection<SettingInfo>(list);
                gd.ItemsSource = _lst;
                view.ExpandAllNodes();
                gd.SelectedItem = data;
            }
        }

        private void gd_SelectedItemChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            SettingInfo model = gd.SelectedItem as SettingInfo;
            if (model != null)
            {
                switch (model.Setting)
                {
                    case SettingType.BaseSetting:
                        // A new editor is created for every selection and kept in the field so
                        // ChangeEvalMethod can reach it.
                        evalBaseInfoSetting = new EvalBaseInfoSetting();

                        // The evaluation method is passed to the editor before its data is set.
                        evalBaseInfoSetting.ChangeEvalMethod(_evalMethod);
                        editPanel.Child = evalBaseInfoSetting;
                        evalBaseInfoSetting.SetData(model.Data as 招标项目招标工程评标参数);

                        // With price review off, no handler is attached, so this editor never
                        // toggles the price review row.
                        if (!_data.是否启用报价评审) return;

                        // Removes the price review row when the editor reports it is not allowed
                        // and re-adds it when it is, without duplicating it.
                        evalBaseInfoSetting.canPriceEvalChanged += new canPriceEvalChangedHandler(canPriceEval =>
                        {
                            if (!canPriceEval)
                            {
                                if (_lst.Any(item => item.Setting == SettingType.PriceEval))
                                {
                                    _lst.Remove(priceSetting);
                                }
                            }
                            else
                            {
                                if (!_lst.Any(item => item.Setting == SettingType.PriceEval))
                                {
                                    // A re-enabled price review row goes back at the end.
                                    _lst.Add(priceSetting);
                                }
                            }


                        });

                        break;
                    case SettingType.EvalMethod:
                        EvalMethodInfoSetting evalMethod = new EvalMethodInfoSetting();
                        editPanel.Child = evalMethod;
                        evalMethod.SetData(model.Data as 评审项, model);
                        break;
                    case SettingType.EvalmethodDetail:
                        EvalMethodDetailInfoSetting evalMethodDetail = new EvalMethodDetailInfoSetting();
                        // Changes in the detail editor can trigger RefreshScore so the summary
                        // stays current.
                        evalMethodDetail.Event_RefreshScore += new EvalMethodDetailInfoSetting.RefreshScore(RefreshScore);
                        editPanel.Child = evalMethodDetail;
                        // Single throws unless exactly one row has the parent's Id; the editor
                        // receives whether the parent uses 评审方式 1.
                        var parent = _lst.Single(item => item.Id == model.ParentId).Data as 评审项;
                        evalMethodDetail.SetData(model.Data as 评审项评审项明细, parent.评审方式 == 1, model);
                        break;
                    case SettingType.PriceEval:
                        PriceEvalInfoSetting price = new PriceEvalInfoSetting();
                        // The price editor can also trigger RefreshScore.
                        price.Event_RefreshScore += new PriceEvalInfoSetting.RefreshScore(RefreshScore);
                        editPanel.Child = price;
                        price.SetData(model.Data as 招标项目招标工程投标报价评审);
                        break;
                    case SettingType.ManyPriceEval:
                        ManyPriceEvalInfoSetting manyPrice = new ManyPriceEvalInfoSetting();
                        editPanel.Child = manyPrice;
                        manyPrice.SetData(model.Data as 招标项目招标工程投标多轮报价);
                        break;
                }
            }
        }

        private void barItemAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            List<SettingInfo> Eval = _lst.Where(item => item.Setting == SettingType.EvalMethod).ToList();
            int maxIndex = 0;
            // The new item's Index is one above the largest top-level Index, or 0 when there are
            // none; for example, items 1, 2 and 3 give 4.
            if (Eval.Count > 0)
                maxIndex = Eval.Max(item => item.Index) + 1;

            SettingInfo evaltem = new SettingInfo()
            {
                Index = maxIndex,
                Data = new 评审项()
                {
                    序号 = maxIndex,
                    评审项名称 = "请输入评审项名称",
                    评审方式 = 0
                },
                Setting = SettingType.EvalMethod,
                Name = "请输入评审项名称",
                Id = Guid.NewGuid(),
                ParentId = Guid.Empty,
            };

            // Inserted before the trailing endIndex rows; for example, with 8 rows and endIndex 2
            // it lands at position 6.
            _lst.Insert(_lst.Count - endIndex, evaltem);

            gd.SelectedItem = evaltem;
            view.ExpandAllNodes();
            // Saving right away puts the new item into 一信封.
            SaveData();
        }

        private void barItemDel_ItemClick(object sender, ItemClickEventArgs e)
        {
            SettingInfo data = gd.SelectedItem as SettingInfo;
            if (data == null)
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请选择要删除的评审项！");
            }
            else if (data.Setting == SettingType.ManyPriceEval ||
                data.Setting==SettingType.BaseSetting||
                data.Setting==SettingType.PriceEval)
            {
                AppClient.ShowMsg(Window.GetWindow(this), "【"+data.Name+"】不能删除！");
            }
            else
            {
                var result = AppClient.ShowMsg(Window.GetWindow(this), "确认删除【" + data.Name + "】吗？", "用户确认", MessageBoxButton.YesNo);

                if (result == MessageBoxResult.Yes)
                {
                    if (data.Setting == SettingType.EvalmethodDetail)
                    {
                        _lst.Remove(data);
                        SaveData();
                    }
                    if (data.Setting == SettingType.EvalMethod)
                    {
                        // Children are collected into a separate list first so removing them from
                        // _lst does not disturb the enumeration and no orphan detail rows remain.
                        var childList = _lst.Where(item => item.Setting == SettingType.EvalmethodDetail && item.ParentId == data.Id).ToList();
                        childList.ForEach(item =>
                        {
                            _lst.Remove(item);
                        });
                        _lst.Remove(data);
                        SaveData();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the next top-level Index, or 1 when there are no items.
        /// </summary>
        private int getMaxeEvalMethodIndex()
        {
            int index = 1;
            var childList = _lst.Where(item => item.Setting == SettingType.EvalMethod).ToList();
            if (childList.Count > 0)
                index = childList.Max(item => item.Index) + 1;
            return index;
        }

        private void barItemAddDetail_ItemClick(object sender, ItemClickEventArgs e)
        {
            SettingInfo data = gd.SelectedItem as SettingInfo;
            if (data == null)
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请选择一个评审项！");
            }
            else
            {
                if (data.Setting == SettingType.EvalMethod)
                {
                    // With an item selected, the new detail goes under that item.
                    var evalItem = GetEvalDetailItem(data);
                    // The new detail row is inserted before the trailing endIndex rows, as in
                    // barItemAdd_ItemClick.
                    _lst.Insert(_lst.Count - endIndex, evalItem);
                    gd.SelectedItem = evalItem;
                }
                else if (data.Setting == SettingType.EvalmethodDetail)
                {
                    // With a detail selected, the new detail goes under the same parent; Single
                    // throws unless exactly one row matches.
                    var eval = _lst.Single(item => item.Id == data.ParentId);
                    var evalItem = GetEvalDetailItem(eval);
                    _lst.Insert(_lst.Count - endIndex, evalItem);
                    gd.SelectedItem = evalItem;
                }
                else
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "请选择一个评审项！");
                }
            }

            // Expanding and saving run in every branch, including those that only show a message.
            view.ExpandAllNodes();
            SaveData();
        }
    }
}
